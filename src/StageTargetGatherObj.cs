using UnityEngine;

/// <summary>
/// The stage target banner prefab's script: shows either the boss goal or the gather goal.
/// </summary>
public class StageTargetGatherObj : MonoBehaviour {
	
	public GameObject bossGoal;
	public GameObject gatherGoal;
	
	public void ShowBoss() {
		bossGoal.SetActiveRecursively(true);
		gatherGoal.SetActiveRecursively(false);
	}
	
	public void ShowGather() {
		bossGoal.SetActiveRecursively(false);
		gatherGoal.SetActiveRecursively(true);
	}
}
