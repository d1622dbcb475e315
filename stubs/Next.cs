// Stand-in for the maker's brirelio framework (brirelio.Next): only the members that src/ uses.
using System;
using System.Text;

namespace brirelio.Next.Log
{
    /// <summary>
    /// Receives the errors that readers and acquirers report.
    /// </summary>
    public interface ILogger
    {
        void Error(string message, Exception exception);
    }
}

namespace brirelio.Next
{
    public static class StringBuilderExtensions
    {
        /// <summary>
        /// Removes the text from the end of the builder when the builder ends with it.
        /// </summary>
        public static StringBuilder RemoveLast(this StringBuilder sb, string text)
        {
            if (sb.ToString().EndsWith(text, StringComparison.Ordinal))
            {
                sb.Length -= text.Length;
            }
            return sb;
        }
    }
}
