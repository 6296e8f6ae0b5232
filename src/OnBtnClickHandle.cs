/// <summary>
/// 按钮点击与回调的委托
/// </summary>
public delegate void OnBtnClickHandle();
