/*
 * Shows one bit field of an EEP data record as a check box. The Config properties fill the Data
 * record with an address, a start bit and a bit count. GetEEP reads a raw byte into the check
 * state. A check or uncheck writes 1 or 0 into Data.CurrentValue and raises the direct routed
 * SetEEP event with Data, unless the public Taged flag absorbs that one change.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Commons;
using System.Windows.Resources;
using System.Globalization;

namespace WpfMasterGui
{
    class checkWpf : CheckBox
    {
        /// <summary>
        /// Data is shared by the Config properties, Changed and GetEEP; Changed passes it as both
        /// the old and new value of the event, so handlers see no difference between them.
        /// </summary>
        CommonS.EEPDataStruct Data = new CommonS.EEPDataStruct(0, 0, 1, 0);
        string name = "";
        string MyToolTip = "";
        [Category("Config")]
        [Description("Адресс в ЕЕР")]
        public string A_EEP
        {
            // The address is shown as four hex digits and parsed back as hex: "1A" stores 26 and
            // reads back as "001A". Text that is not hex makes uint.Parse throw.
            get {return Data.Adress.ToString("X4");}
            set { Data.Adress = uint.Parse(value, System.Globalization.NumberStyles.HexNumber); }
        }
        [Category("Config")]
        [Description("Первый бит")]
        public byte A_bit
        {
            get { return Data.StartBit; }
            set { Data.StartBit = value; }
        }
        [Category("Config")]
        [Description("Название")]
        public string A_name
        {
            get { return name; }
            set { name = value; }
        }
        bool system = false;
        [Category("Config")]
        [Description("Системная?")]
        public bool A_system
        {
            get { return system; }
            set { system = value; }
        }
        [Category("Config")]
        [Description("ToolTip")]
        public string A_ToolTip
        {
            get { return MyToolTip; }
            set { MyToolTip = value; }
        }

        [Category("Config")]
        [Description("Количество бит")]
        public byte A_Colbits
        {
            get { return Data.AmountOfBits; }
            set { Data.AmountOfBits = value; }
        }

        public static readonly RoutedEvent SetEepEvent = EventManager.RegisterRoutedEvent("SetEEP", RoutingStrategy.Direct, typeof(RoutedPropertyChangedEventHandler<CommonS.EEPDataStruct>), typeof(checkWpf));
        public event RoutedPropertyChangedEventHandler<CommonS.EEPDataStruct> SetEEP
        {
            add { AddHandler(SetEepEvent, value); }
            remove { RemoveHandler(SetEepEvent, value); }
        }
        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            Changed();
        }

        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            Changed();
        }

        private void Changed()
        {
            // When Taged is set, this change is not reported and the flag is cleared, so only one
            // change is skipped.
            if (!Taged)
            {
                if (IsChecked.Value)
                    Data.CurrentValue = 1;
                else
                    Data.CurrentValue = 0;
                RoutedPropertyChangedEventArgs<CommonS.EEPDataStruct> args = new RoutedPropertyChangedEventArgs<CommonS.EEPDataStruct>(Data, Data);
                args.RoutedEvent = SetEepEvent;
                RaiseEvent(args);
            }
            else Taged = false;
        }
        public checkWpf()
        {

        }

        public bool Taged = false;

        public void GetEEP(byte Value)
        {
            // Shifts the field down to bit 0 and keeps AmountOfBits low bits: Value 0x0C with
            // StartBit 2 and 2 bits gives 3 & 3 = 3.
            int templ = Value >> Data.StartBit;
            int mask = 0;
            for (int i = 0; i < Data.AmountOfBits; i++)
            {
                mask += (byte)Math.Pow(2, i);
            }
            templ &= mask;
            // Only a field value of exactly 1 checks the box, so the 3 in the example above leaves
            // it unchecked.
            if (templ == 1)
                IsChecked = true;
            else
                IsChecked = false;
        }
    }
}
