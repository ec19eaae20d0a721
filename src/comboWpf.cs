/*
 * Shows a bit field of an EEP data record as a drop-down list of named values. Setting A_values
 * parses a spec string into a 256-slot table, where the slot number is the field value, and
 * rebuilds Items from the non-empty slots. GetEEP extracts the field from a raw byte and selects
 * the matching item. Each selection change looks the item's text up in the table, stores its slot
 * in Data.CurrentValue, and raises SetGui or SetEEP depending on EPtoScreen. On losing focus,
 * typed text is applied; text that names no item falls back to the first item, with an error event
 * and a beep.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using Commons;
using System.Media;

namespace WpfMasterGui
{
    class comboWpf : ComboBox
    {
        public delegate void ERCHANGESTATUS();
        /// <summary>
        /// Raised, if subscribed, when typed text matches no item and the first item is selected
        /// instead.
        /// </summary>
        public event ERCHANGESTATUS OnERRORStatusChange;
        CommonS.EEPDataStruct Data=new CommonS.EEPDataStruct(0, 0, 1, 0);
        string values = "";
        /// <summary>
        /// Slot i holds the text shown for field value i; an empty string means value i has no
        /// item.
        /// </summary>
        string[] itemsS = new string[256];
        bool system = false;
        string name = "";
        [Category("Config")]
        [Description("Адресс в ЕЕР")]
        public string A_EEP
        {
            get { return Data.Adress.ToString("X4"); }
            set { Data.Adress = uint.Parse(value, System.Globalization.NumberStyles.HexNumber); }
        }
        [Category("Config")]
        [Description("Первый бит")]
        public byte A_bit
        {
            get { return Data.StartBit; }
            set{Data.StartBit=value;}
        }
        [Category("Config")]
        [Description("Значения")]
        public string A_values
        {
            get {return values;}
            set
            { 
                values = value;
                // The list is rebuilt on each assignment, except in the designer.
                if (!DesignerProperties.GetIsInDesignMode(this))
                    Start();
            }
        }
        [Category("Config")]
        [Description("Название")]
        public string A_name
        {
            get { return name; }
            set { name=value; }
        }
        [Category("Config")]
        [Description("Системная?")]
        public bool A_system
        {
            get { return system; }
            set { system = value; }
        }
        string MyToolTip="";
        [Category("Config")]
        [Description("ToolTip")]
        public string A_ToolTip
        {
            get {return MyToolTip;}
            set { MyToolTip = value; }
        }

        [Category("Config")]
        [Description("Количество бит")]
        public byte A_Colbits
        {
            get { return Data.AmountOfBits; }
            set { Data.AmountOfBits = value; }
        }

        private void Start()
        {
            for (int i = 0; i < 256; i++)
            {
                itemsS[i] = "";
            }
            // Segments are separated by '@'. "lo#hi" adds a decimal range, and "text$hexIndex"
            // names one slot: "Off$0@Auto$1@2#4" gives the items Off, Auto, 2, 3, 4. A slot above
            // 255 or a non-numeric bound throws.
            string[] templ1 = values.Split('@');
            foreach (string t in templ1)
            {
                if (t.Contains("#"))
                {
                    string[] templ2 = t.Split('#');
                    for (uint i = uint.Parse(templ2[0]); i <= uint.Parse(templ2[1]); i++)
                    {
                        // A range fills only empty slots, so a name given earlier is kept, while a
                        // '$' name given later overwrites the range text.
                        if (itemsS[i] == "")
                            itemsS[i] = i.ToString();
                    }
                }

                else if (t.Contains("$"))
                {
                    // A segment that contains both '#' and '$' is handled as a range above. Here
                    // the slot is parsed as hex, so "On$A" names slot 10.
                    string[] templ2 = t.Split('$');
                    itemsS[uint.Parse(templ2[1], NumberStyles.HexNumber)] = templ2[0];
                }
            }
            // Items are re-added in slot order, so the list is sorted by value whatever order the
            // spec uses.
            Items.Clear();
            for(int i=0;i<256;i++)
            { 
                if (itemsS[i]!="")
                    Items.Add(itemsS[i]);
                
            }
        }

        public comboWpf()
        {

        }



        public static readonly RoutedEvent SetEepEvent = EventManager.RegisterRoutedEvent("SetEEP", RoutingStrategy.Direct, typeof(RoutedPropertyChangedEventHandler<CommonS.EEPDataStruct>), typeof(comboWpf));
        public event RoutedPropertyChangedEventHandler<CommonS.EEPDataStruct> SetEEP
        {
            add { AddHandler(SetEepEvent, value); }
            remove { RemoveHandler(SetEepEvent, value); }
        }

        protected override void OnSelectionChanged(System.Windows.Controls.SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            // Each slot whose text equals the selected item raises an event. Duplicate texts
            // therefore raise once per slot, and the last slot's value stays in CurrentValue. A
            // null selection raises nothing.
            for (int i = 0; i < 256; i++)
            {
                if ((SelectedItem != null) && (itemsS[i] == SelectedItem.ToString()))
                {
                    Data.CurrentValue=(byte)i;
                    RoutedPropertyChangedEventArgs<CommonS.EEPDataStruct> args = new RoutedPropertyChangedEventArgs<CommonS.EEPDataStruct>(Data, Data);
                    RoutedPropertyChangedEventArgs<CommonS.EEPDataStruct> args2 = new RoutedPropertyChangedEventArgs<CommonS.EEPDataStruct>(Data, Data);
                    args.RoutedEvent = SetEepEvent;
                    args2.RoutedEvent = SetGuiEvent;
                    // EPtoScreen holds GetEEP's EP argument while GetEEP sets the selection, and
                    // it is true before any GetEEP call. At other times it is false, so user
                    // choices raise SetEEP.
                    if (EPtoScreen)
                        RaiseEvent(args2);
                    else RaiseEvent(args);
                }
            }
        }


        public static readonly RoutedEvent SetGuiEvent = EventManager.RegisterRoutedEvent("SetGui", RoutingStrategy.Direct, typeof(RoutedPropertyChangedEventHandler<CommonS.EEPDataStruct>), typeof(comboWpf));
        public event RoutedPropertyChangedEventHandler<CommonS.EEPDataStruct> SetGui
        {
            add { AddHandler(SetGuiEvent, value); }
            remove { RemoveHandler(SetGuiEvent, value); }
        }
        bool EPtoScreen = true;
        public void GetEEP(byte Value, bool EP)
        {
            // Same extraction as in the check box: shift by StartBit, keep AmountOfBits low bits,
            // and use the result as a slot index. 0x30 with StartBit 4 and 2 bits selects slot 3.
            int templ = Value >> Data.StartBit;
            int mask = 0;
            for (int i = 0; i < Data.AmountOfBits; i++)
            {
                mask += (byte)Math.Pow(2, i);
            }
            templ &= mask;
            if (EP)
                EPtoScreen = true;
            else
                EPtoScreen = false;
            // A value with no item leaves the selection unchanged. Setting the current item again
            // raises no SelectionChanged, so no event follows in either case.
            if (itemsS[templ] != "")
                SelectedItem = itemsS[templ];
            // Reset so that later selections made by the user raise SetEEP.
            EPtoScreen = false;
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            GetUsersValue();
            base.OnLostFocus(e);
        }

        private void GetUsersValue()
        {
            // Typed text is applied as a selection; text matching no item leaves SelectedIndex at
            // -1. With no selection and no text there is nothing to apply.
            if (SelectedIndex == -1 && string.IsNullOrEmpty(Text))
                return;
            SelectedItem = Text;
            // Text that matches no item selects index 0 instead, and the resulting
            // SelectionChanged reports the first item's value.
            if (SelectedIndex == -1 && Items.Count > 0)
            {
                SelectedIndex++;
                if (OnERRORStatusChange != null)
                    OnERRORStatusChange();
                SystemSounds.Beep.Play();
            }
        }
    }
}
