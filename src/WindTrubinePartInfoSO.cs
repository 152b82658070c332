/*
 * An asset that holds a list of wind turbine part entries and can be created from the asset menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "New WindTurbineParts", menuName = "WindTurbineParts")]
public class WindTrubinePartInfoSO : ScriptableObject
{
    public List<WindTurbinePartInfo> windTurbinePartInfos;
}
