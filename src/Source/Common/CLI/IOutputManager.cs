/*
 * Handlers write lines through this interface; the console version sends each line to standard
 * output.
 */
using System;

namespace Telrivio.Common.CLI
{
    public interface IOutputManager
    {
        void WriteLine(string text);
    }

    public class ConsoleOutputManager : IOutputManager
    {
        public void WriteLine(string text)
        {
            Console.WriteLine(text);
        }
    }
}
