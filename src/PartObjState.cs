/// <summary>
/// 部件的显示状态
/// </summary>
public enum PartObjState
{
    Normal,
    OnPartDetail,
    OnEquipt,
    Hover,
    HasEquipt,
    OnIsNotDetail
}
