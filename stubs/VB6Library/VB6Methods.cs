// Stand-in for CodeArchitects.VB6Library (not served by any registry): the VB6 runtime functions,
// constants and support methods that the program calls.
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;

namespace CodeArchitects.VB6Library
{
    public static class VBRUN
    {
        public enum ScaleModeConstants { vbUser = 0 }
        public enum BorderStyleConstants { vbBSInsideSolid = 6 }
        public enum FormBorderStyleConstants { vbFixedDouble = 3 }
        public enum StartUpPositionConstants { vbStartUpOwner = 1 }
    }

    // VB6's App object: the title and version of the program.
    public sealed class VB6App
    {
        private readonly AssemblyName name;
        private readonly AssemblyTitleAttribute title;

        internal VB6App(Assembly program)
        {
            name = program.GetName();
            title = program.GetCustomAttribute<AssemblyTitleAttribute>();
        }

        public int Major => name.Version.Major;
        public int Minor => name.Version.Minor;
        public int Revision => name.Version.Build; // VB6's third number
        public string Title => title?.Title ?? name.Name;
    }

    public static class VB6Methods
    {
        public static VB6App App6 { get; internal set; }

        public static void Unload6(Form form) => form.Close();

        public static string String6(int count, int charCode) => new string(Strings.Chr(charCode), count);

        public static int Len6(string text) => Strings.Len(text);

        // As in VB6, a string that reads as a number ("&h0102" too) is formatted as that number;
        // the first day of week and of year only weigh on week parts of dates, taken from the system.
        public static string Format6(object expression, string format, int firstDayOfWeek, int firstWeekOfYear)
        {
            if (expression is string text && Information.IsNumeric(text))
                expression = Conversion.Val(text);
            return Strings.Format(expression, format ?? "");
        }
    }

    public static class VisualBasic6_Support
    {
        // Called by the program's forms: the first caller is the program that App6 describes.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void EnsureVB6LibraryInitialization()
        {
            if (VB6Methods.App6 == null)
                VB6Methods.App6 = new VB6App(Assembly.GetCallingAssembly());
        }
    }

    public static class VBMigrationStudio_SupportMethods
    {
        public static Color FromOleColor6(int oleColor) => ColorTranslator.FromOle(oleColor);
    }
}
