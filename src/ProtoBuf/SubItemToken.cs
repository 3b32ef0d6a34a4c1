namespace ProtoBuf
{
    /// <summary>
    /// Additional type-specific information that may be useful when
    /// serializing and deserializing sub-objects.
    /// </summary>
    public struct SubItemToken
    {
        /// <summary>
        /// Only code inside this assembly can create or read the value.
        /// </summary>
        internal readonly int value;
        internal SubItemToken(int value)
        {
            this.value = value;
        }
    }
}
