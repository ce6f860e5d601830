using UnityEngine;

public class GameStatus : MonoBehaviour {
	/// <summary>
	/// The level's quests; a quest is active while its object is.
	/// </summary>
	public GameObject[] quests = new GameObject[0];
	
	void Awake()
	{
		LevelStatus.gameStatus = this;
	}
	
	public bool IsAnyQuestActive()
	{
		foreach (GameObject quest in quests)
			if (quest != null && quest.activeInHierarchy) return true;
		return false;
	}
}
