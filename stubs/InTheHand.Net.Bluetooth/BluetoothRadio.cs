/*
 * Stand-in for the Bluetooth radio of InTheHand.Net.Bluetooth (the radio is a device). It stands for
 * a machine with no radio: PrimaryRadio is null, so callers take their "no Bluetooth" path.
 */
namespace InTheHand.Net.Bluetooth
{
    public enum RadioMode
    {
        PowerOff
    }

    public class BluetoothRadio
    {
        public static BluetoothRadio PrimaryRadio
        {
            get { return null; }
        }

        public object LocalAddress { get; private set; }

        public RadioMode Mode { get; private set; }
    }
}
