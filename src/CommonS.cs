namespace Commons
{
    class CommonS
    {
        /// <summary>
        /// One bit field in EEPROM data: address, first bit, number of bits and the field's value.
        /// </summary>
        public struct EEPDataStruct
        {
            public uint Adress;
            public byte StartBit;
            public byte AmountOfBits;
            public byte CurrentValue;

            public EEPDataStruct(uint Adress, byte StartBit, byte AmountOfBits, byte CurrentValue)
            {
                this.Adress = Adress;
                this.StartBit = StartBit;
                this.AmountOfBits = AmountOfBits;
                this.CurrentValue = CurrentValue;
            }
        }
    }
}
