using System;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.ThirdParty.Api;

namespace RenneZa.ThirdParty.Interface.Soldevex.Fragments
{
    public partial class TraceCodeToAliViewModel : ListViewModel<dynamic>
    {
#if false // saves through PostTraceCode, which exists nowhere; nothing calls it
        public async void Save()
        {
            // As async void, an escaping exception would not reach any caller, so every failure is
            // caught and alerted here.
            try
            {
                Loading?.Show();
                // A missing patient goes to the same error alert, and Show has already run, so the
                // finally Hide still pairs with it.
                if (Patient == null)
                {
                    throw new Exception("还没有选择病人");
                }
                await PostTraceCode(Patient);
                WdMessageBox.Alert(Messager, "保存成功");
            }
            catch (Exception exception)
            {
                WdMessageBox.Alert(Messager, exception.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }
#endif

        public async void Query()
        {
            try
            {
                Loading?.Show("Loading...");
                await ListData(0);
            }
            catch (Exception exception)
            {
                WdMessageBox.Alert(Messager, exception.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
