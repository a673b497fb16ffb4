/*
 * Enumerations for the communication settings: connection type, throughput display unit and target
 * byte order.
 */
namespace Caltalix.Windows.UCProbe.SharedData.Communication
{
    public enum CommType { RS232, JLINK, TCP, USB, HEW }

    public enum UnitType { BYTES, SYMBOLS }

    public enum ByteOrder { LittleEndian, BigEndian }
}
