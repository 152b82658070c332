/*
 * Holds three module name strings in static fields for shared use.
 */
using UnityEngine;
public static class StateEvent
{
    public static string windTurbineBuildingModule = "组装风力机";
    public static string structuralResponseAnalysisIfBlades = "叶片结构响应分析";
    public static string FlowFieldResponseAnalysisOfBlades = "叶片流场响应分析";
}
