/*
 * Turns the text printed by an adb "service call" into a bool: Value starts false and becomes true
 * only when the Parcel(...) group in that text parses as the integer 1.
 */
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace Android.Sdk.Hierarchy
{
    public class BooleanResult
    {
        public bool Value
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)] 
            private set; 
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BooleanResult(string text)
        {
            Value = false;
            Parse(text);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }
            var match = new Regex("Result: Parcel\\(([0-9a-fA-F]+)\\)").Match(text);
            int result;
            // The regex accepts hex digits but int.TryParse reads decimal, so "00000001" gives 1
            // and true, while a group containing letters fails to parse and leaves Value as it
            // was.
            if (match.Success && int.TryParse(match.Groups[1].Value, out result))
            {
                Value = (result == 1);
            }
        }
    }
}
