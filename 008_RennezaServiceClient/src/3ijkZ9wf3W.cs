/*
 * Declares two delegate types whose handlers receive a ServiceRequestV2 sender; the auth-failure
 * one returns a bool.
 */
using System;

namespace Renneza.Service.Client 
{
    /// <summary>
    /// 授权失败处理
    /// </summary>
    public delegate bool AuthErrorEventHandle(ServiceRequestV2 sender, EventArgs e);


    /// <summary>
    /// Loaded-event handler; it returns nothing and gets a LoadedEventV2 argument.
    /// </summary>
    public delegate void LoadedEventHandleV2(ServiceRequestV2 sender, LoadedEventV2 e);
}
