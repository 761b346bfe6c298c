namespace ZendeDor.TradeManager.Binding
{
    /// <summary>
    /// The text that stands for "all values" in the list filters.
    /// </summary>
    public static class StringResources
    {
        public const string AllValue = "(All)";

        /// <summary>The "all" text, or no value at all.</summary>
        public static bool IsAllValue(string _value)
        {
            return string.IsNullOrEmpty(_value) || _value == AllValue;
        }
    }
}
