using System;

namespace Pelmeto.Utils
{
    /// <summary>An error of the program's own rules, shown to the user with its text only.</summary>
    public class ExceptionApp : Exception
    {
        public ExceptionApp(string message) : base(message) { }
    }
}
