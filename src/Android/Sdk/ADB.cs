namespace Android.Sdk
{
    public static class ADB
    {
        /// <summary>
        /// The emulator console starts an error reply with this, as in "KO: unknown command".
        /// </summary>
        public const string EndOfTextSymbol = "KO";
    }
}
