/*
 * Writes a line to the console in yellow or green, then resets the colour so later output uses the
 * default.
 */
namespace Service.Utils
{
    public static class LogHelper
    {
        public static void LogYellow(string log)
        {
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.WriteLine(log);
            Console.ResetColor();
        }

        public static void LogGreen(string log)
        {
            Console.ForegroundColor = ConsoleColor.Green;
            Console.WriteLine(log);
            Console.ResetColor();
        }
    }
}
