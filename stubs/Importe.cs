// Stand-in: empty namespaces for the libraries that the window imports and never calls, which no
// registry serves.
namespace _817_MessschieberLib { }
namespace HW_Lib_Inst_NS { }
namespace WPFMessageBoxAli { }
namespace ExcelUtillib_NS { }
namespace SMCloudServicesLib_NS { }
namespace ANT_NS { }
namespace FT260LibCSharp { }
namespace MdiLibCSharp { }
namespace iTextSharp.tool.xml { }
namespace Plugin.Bluetooth
{
    public class BluetoothDevice { }
}
