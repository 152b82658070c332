/// <summary>
/// 选择题的选项
/// </summary>
public enum ChooseType
{
    A,
    B,
    C,
    D
}
