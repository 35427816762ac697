/*
 * A trigger pickup that, when the player's car enters during a match, gives the player the skill
 * row for itemId and sends a SkillExpAdd event with addValue. It then disables its collider and
 * hides its children for iSkillCD seconds, and Respawn brings them back. Awake looks up the table
 * row and forces the collider into trigger mode.
 */
using UnityEngine;

using System.Collections.Generic;
using System;



public class ToolBoxsTriggerItem : MonoBehaviour {
    public int itemId;

    private bool isWaitingRespawn = false;

    private Table_SkillBaseData skillBaseData;

    private Collider col;

    private List<Transform> children = null;
    [HideInInspector]
    public float addValue = 1;

    void Awake() {
        skillBaseData = TableInit.SkillBaseData[itemId];
        if (skillBaseData == null) {
            CAppLogPrint.ErrorFormat("{0} with error skill id {1}", TraverseChildren.GetHierarchyFullName(transform), itemId);
        }
        col = GetComponent<Collider>();
        if (null != col) {
            col.isTrigger = true;
            col.enabled = true;
        }
        children = Utils.GetChildren(transform);
    }

    void OnTriggerEnter(Collider other)
    {
        if (!enabled)
            return;
        UseSkill(other);
	}
	
	void UseSkill (Collider other)
    {
        if (null == other || skillBaseData == null) {
            return;
        }

        CarPhysics cp = other.transform.GetComponentInParent<CarPhysics>();
        if (null != cp) {
            // Only a Player-tagged car in the Playing state collects it; anything else passes
            // through.
            if (cp.CompareTag("Player")) {
                InGamingControl inComingCt = ControlManager.GetControl<InGamingControl>();
                if (inComingCt.GetGameState() == EMatchState_Type.MatchState_Playing) {
                    inComingCt.sceneModel._MySelf.SkillManager.AddSkill(skillBaseData.iTableId);
                    inComingCt.sceneModel._MySelf.SkillManager.EventHandler(
                           ESkillTriggerCond.SKILLTRIGGER_COND_SkillExpAdd, this.addValue, true, -1);
                    isWaitingRespawn = true;
                    // iSkillCD is used as the respawn delay in seconds.
                    Invoke("Respawn", skillBaseData.iSkillCD);
                    col.enabled = false;
                    SetChildrenActive(false);
                }
            }
        }
    }
    void Respawn() {
        // Guards against a Respawn call when no pickup is pending.
        if (!isWaitingRespawn) {
            return;
        }
        col.enabled = true;
        SetChildrenActive(true);
        isWaitingRespawn = false;
    }
    void SetChildrenActive(bool isActive) {
        foreach (Transform tra in children) {
            // Null entries, including destroyed children, are skipped.
            if (null == tra) {
                continue;
            }
            Utils.SetGameObjectActive(tra.gameObject, isActive);
        }
    }
    int GetPassiveIDFromBaseID(int baseID) {
        // Example: 1203 gives 12*100*10 + 3 = 12003; zero or negative ids give 0.
        return baseID <= 0 ? 0 : baseID/100 * 100 * 10 + (baseID%100);
    }
}
