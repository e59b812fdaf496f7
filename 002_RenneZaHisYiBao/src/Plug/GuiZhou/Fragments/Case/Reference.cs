namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void sendRecv4HISCompletedEventHandler(object sender, sendRecv4HISCompletedEventArgs e);
}
