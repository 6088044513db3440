/*
 * Stores one coin group's preset positions as a ScriptableObject asset, readable and replaceable
 * through a property, with a "Set dirty" Inspector context-menu entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class GroupOfGold : ScriptableObject {

    //某个小金币的预设集合
    [SerializeField]
    private List<Vector3> listGoldPosition;

    public List<Vector3> ListGoldPosition {
        get {
            return listGoldPosition;
        }

        set {
            listGoldPosition = value;
        }
    }


    [ContextMenu("Set dirty")]
    public void SetDirty2() {
    }
}
