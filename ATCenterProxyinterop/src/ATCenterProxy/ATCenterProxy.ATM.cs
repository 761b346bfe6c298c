namespace ATCenterProxy.interop {
    using System.Runtime.InteropServices;

    /// <summary>
    /// Types that the ATM and command interfaces name; nothing in the back end reads their members.
    /// </summary>
    public enum ETM_ATMStrategyType {
    }

    public enum ETM_OrderAction {
    }

    public enum ETM_Commands {
    }

    public enum EATM_OffsetType {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct ATM_Offset {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct ATM_Quantity {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct ATM_SLOrderParams {
    }

    [ComImport, Guid("E4675059-9F4C-49C1-A54C-F79319DCF56F"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface CmdBase {
    }

    [ComImport, Guid("C461845A-8261-483A-A230-CEA29B6131F8"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITC_OrderItemEx : ITC_OrderItem {
    }
}
