// WpfMasterGui's start: one window, built in code, with a checkWpf, a comboWpf, a byte handed to their GetEEP as if read from the device, and a log of what they raise.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Commons;

namespace WpfMasterGui
{
    class App : Application
    {
        TextBlock log = new TextBlock();

        [STAThread]
        static void Main()
        {
            new App().Start();
        }

        private void Start()
        {
            checkWpf check = new checkWpf();
            check.A_EEP = "0010";
            check.A_bit = 2;
            check.A_name = "Check";
            check.Content = "Бит 2 по адресу 0010";
            check.SetEEP += Log;

            comboWpf combo = new comboWpf();
            combo.A_EEP = "0010";
            combo.A_bit = 4;
            combo.A_Colbits = 3;
            combo.A_values = "0#3@Off$7";
            combo.IsEditable = true;
            combo.SetEEP += Log;
            combo.SetGui += Log;
            combo.OnERRORStatusChange += () => log.Text += "OnERRORStatusChange\n";

            TextBox value = new TextBox { Text = "B4" };
            Button read = new Button { Content = "GetEEP" };
            read.Click += (sender, e) =>
            {
                byte Value;
                if (!byte.TryParse(value.Text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out Value))
                    return;
                // Taged suppresses the SetEEP of this change; cleared after, in case the box did not change.
                check.Taged = true;
                check.GetEEP(Value);
                check.Taged = false;
                combo.GetEEP(Value, true);
            };

            StackPanel panel = new StackPanel { Margin = new Thickness(8) };
            foreach (UIElement element in new UIElement[] { check, combo, value, read, log })
                panel.Children.Add(element);
            Run(new Window { Title = "WpfMasterGui", Width = 480, Height = 400, Content = panel });
        }

        private void Log(object sender, RoutedPropertyChangedEventArgs<CommonS.EEPDataStruct> e)
        {
            CommonS.EEPDataStruct Data = e.NewValue;
            log.Text += string.Format("{0}: Adress {1:X4}, StartBit {2}, AmountOfBits {3}, CurrentValue {4}\n",
                e.RoutedEvent.Name, Data.Adress, Data.StartBit, Data.AmountOfBits, Data.CurrentValue);
        }
    }
}
