/*
 * Defines the layout of the connect message: its name, message id 200, a 23-byte minimum size and
 * five fields at fixed offsets. The single static Instance is what ConnectMessage attaches to new
 * messages.
 */
namespace SelveRel.Net.Core
{
    internal class ConnectMessageInfo : MessageInfo
    {
        public ConnectMessageInfo()
        {
            FieldInfo MajorVersion = new FieldInfo(8, "MajorVersion", FieldType.Byte, false, false);
            FieldInfo MinorVersion = new FieldInfo(9, "MinorVersion", FieldType.Byte, false, false);
            FieldInfo HeartbeatInterval = new FieldInfo(10, "HeartbeatInterval", FieldType.Int, false, false);
            FieldInfo SessionGuid = new FieldInfo(14, "SessionGuid", FieldType.String, false, false);
            FieldInfo CoreVersion = new FieldInfo(22, "CoreVersion", FieldType.Byte, false, false);
            Name = "ConnectMessage";
            Id = 200;
            // 23 is one past the last fixed field, the CoreVersion byte at offset 22.
            MinSize = 23;
            Fields = new FieldInfo[] { MajorVersion, MinorVersion, HeartbeatInterval, SessionGuid, CoreVersion };
        }
        static public ConnectMessageInfo Instance = new ConnectMessageInfo();
    }
}
