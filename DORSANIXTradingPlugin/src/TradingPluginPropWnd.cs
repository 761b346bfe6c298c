/*
 * Lets the host edit and default the plugin's connection properties through COM. The
 * newer-interface methods parse the host's ConnectionParams string, fall back to parameters stored
 * under the "Trading" context, and write the result back as a string; the older-interface methods
 * only return false.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using LMAX.Common;

namespace DORSANIX.TradingPlugin
{
    using ATPluginInterfaceInterop;

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid(my_clsid)]
    public sealed class TradingPluginPropWnd
        : MTPA_ITradingPluginPropertiesWindow2, MTPA_ITradingPluginPropertiesWindow
    {
        const string c_ctx = "Trading";
        internal const string my_clsid = "63e6da89-3f75-40d2-b69d-b62e149d9c3d";

        #region MTPA_ITradingPluginPropertiesWindow2 members

        public bool ShowProperties(UInt64 ParentHWND, MTPA_HOST_ITradingPlugin Host, MTPA_MCSymbolInfo2 _SymbolInfo)
        {
            // The stored parameters stay as the dialog's starting values if the host's string
            // fails to parse below.
            var prms = ParamsStorage.Load(c_ctx);
            try
            {
                prms = Utils.FromString<LoginParams>(Host.ConnectionParams.ToString());
            }
            catch (SystemException)
            {
            }
            using(var wnd = new LoginParamsDlg(prms, c_ctx, "Properties DORSANIX", false))
            {
                if (DialogResult.OK == wnd.ShowDialog(Control.FromHandle((IntPtr)ParentHWND)))
                {
                    Host.ConnectionParams = Utils.AsString(wnd.Params);
                    // Reports a change only when the edited parameters differ from the starting
                    // ones under LoginParams' != operator.
                    return prms != wnd.Params;
                }
                // Any dialog result other than OK ends in a COMException with code 1, not a false
                // return.
                throw new COMException(string.Empty, 1);
            }
        }

        public bool SetDefaultProperties(MTPA_HOST_ITradingPlugin Host, MTPA_MCSymbolInfo2 _SymbolInfo)
        {
            try
            {
                // Host parameters that parse and are full are kept; a parse failure drops through
                // to the stored defaults.
                if (Utils.FromString<LoginParams>(Host.ConnectionParams.ToString()).IsFull)
                    return false;
            }
            catch (SystemException)
            {
            }
            Host.ConnectionParams = Utils.AsString(ParamsStorage.Load(c_ctx));
            return true;
        }

        #endregion

        #region MTPA_ITradingPluginPropertiesWindow members

        public bool ShowProperties(UInt64 ParentHWND, MTPA_HOST_ITradingPlugin Host, MTPA_MCSymbolInfo MCSymbolInfo)
        {
            return false;
        }

        public bool SetDefaultProperties(MTPA_HOST_ITradingPlugin Host, MTPA_MCSymbolInfo MCSymbolInfo)
        {
            return false;
        }

        #endregion
    }
}
