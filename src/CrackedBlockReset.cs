/*
 * Passes reset on to the CrackedBlock found among its children on Awake.
 */
using UnityEngine;

public class CrackedBlockReset : MonoBehaviour {
    private CrackedBlock crackedBlock;
	// Use this for initialization
	void Awake () {
        crackedBlock = GetComponentInChildren<CrackedBlock>();
	}

    public void reset() {
        crackedBlock.reset();
    }
}
