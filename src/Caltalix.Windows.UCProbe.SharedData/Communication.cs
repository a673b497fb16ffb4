namespace Caltalix.Windows.UCProbe.SharedData.Communication
{
    public enum CommType { RS232, JLINK, TCP, USB, HEW, Serial = RS232, Debugger = JLINK, Ethernet = TCP }

    public enum UnitType { BYTES, SYMBOLS }

    public enum ByteOrder { LittleEndian, BigEndian }
}
