/*
 * Places and toggles pooled level objects (black holes, lets, buff rocks and kill parts), each
 * held as a preassigned Transform array. spawnObjects walks every pool once. The per-item spawn
 * methods pick random points in the world field and retry until the spot passes GameLogic's hit
 * test and is far enough from the player. Buff rocks share index-based state with GameLogic, whose
 * buffRockReloadTime and sprBuffRock entries line up with trsPoolBuffRock.
 */
using UnityEngine;

public class AdditObjController : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so it stays null until this component has awoken.
    /// </summary>
    public static AdditObjController LinkOnObj { get; private set; }

	public Transform[] trsPoolBlackHoles;

	public Transform[] trsPoolLets;

	public Transform[] trsPoolKillParts;

    public Transform[] trsPoolBuffRock;

    void Awake()
    {
        LinkOnObj = this;
    }
    
    /// <summary>
    /// Ignores indices outside trsPoolKillParts and skips SetActive when the object is already in
    /// the requested state.
    /// </summary>
    public void changeKillerPartStatus(int ind,bool status)
	{
		if(ind<0||ind>=trsPoolKillParts.Length){
			return;
		}
			if(trsPoolKillParts[ind].gameObject.activeSelf==status){
				return;
			}
			trsPoolKillParts[ind].gameObject.SetActive(status);
	}

	public void spawnObjects()
	{
	    for (int i=0;i<trsPoolBlackHoles.Length;i++){
            // Only the first GameMode_CountWorms entries spawn; in FreeMode that count is 2, so
            // indices 0 and 1 spawn and every later black hole is hidden.
            if (i<All_Variables.GameMode_CountWorms(GameLogic.LinkOnObj.GameMode))
                spawnBlackHole(i);
            else
                trsPoolBlackHoles[i].gameObject.SetActive(false);
		}

		for (int i=0;i<trsPoolLets.Length;i++){
			spawnLet(i);
		}

	    for (int i = 0; i < trsPoolBuffRock.Length; i++)
	    {
	        spawnBuffRock(i);
	    }

	    for (int i=0;i<trsPoolKillParts.Length;i++)
	    {
			// Random.Range with ints excludes 10, so values 6 to 9 (four of ten) pick -23 and the
			// rest pick 23 on each axis, with z kept.
			trsPoolKillParts [i].localPosition = new Vector3 (Random.Range (0, 10)>5?-23:23, Random.Range (0, 10)>5?-23:23, trsPoolKillParts [i].localPosition.z);
		}
	}

	public void spawnBlackHole(int id)
	{
        trsPoolBlackHoles[id].gameObject.SetActive(true);

        do
        {
            // Integer halving of the default 50 gives a range of -25 to 25. The loop retries until
            // nothing lies within 2.5, the player is at least 5 away and the point is farther than
            // 5 from the centre.
            trsPoolBlackHoles[id].localPosition = new Vector3(Random.Range(-(float)(All_Variables.widthWorldField / 2), (float)(All_Variables.widthWorldField / 2)),
                Random.Range(-(float)(All_Variables.heightWorldField / 2), (float)(All_Variables.heightWorldField / 2)), 0.1f);
        } while (GameLogic.LinkOnObj.getHitToObject(trsPoolBlackHoles[id], 2.5f) != null
            || Vector3.Distance(GameLogic.LinkOnObj.plController.playerTransform.position, trsPoolBlackHoles[id].localPosition) < 5f
            || isNearCenterMap(trsPoolBlackHoles[id].localPosition, 5));
	}

    public void spawnLet(int id)
    {
        do
        {
            trsPoolLets[id].localPosition = new Vector3(Random.Range(-(float)(All_Variables.widthWorldField / 2), (float)(All_Variables.widthWorldField / 2)),
                Random.Range(-(float)(All_Variables.heightWorldField / 2), (float)(All_Variables.heightWorldField / 2)), 0.1f);
        } while (GameLogic.LinkOnObj.getHitToObject(trsPoolLets[id], 4f) != null
            || Vector3.Distance(GameLogic.LinkOnObj.plController.playerTransform.position, trsPoolLets[id].localPosition) < 5f);
    }

    public void spawnBuffRock(int num)
    {
        do
        {
            do
            {
                trsPoolBuffRock[num].transform.localPosition = new Vector3(Random.Range(-(float)(All_Variables.widthWorldField / 2), (float)(All_Variables.widthWorldField / 2)),
                    Random.Range(-(float)(All_Variables.heightWorldField / 2), (float)(All_Variables.heightWorldField / 2)), 0.1f);
            } while (GameLogic.LinkOnObj.getHitToObject(trsPoolBuffRock[num], 2.5f) != null);

            // Sprite 1 and an active first child mark the rock as charged, and a reload time of 0
            // lets EatController grant a buff on the next touch.
            trsPoolBuffRock[num].GetComponent<SpriteRenderer>().sprite = GameLogic.LinkOnObj.sprBuffRock[1];
            LinkOnObj.trsPoolBuffRock[num].GetChild(0).gameObject.SetActive(true);
            GameLogic.LinkOnObj.buffRockReloadTime[num] = 0;
        } while (Vector3.Distance(GameLogic.LinkOnObj.plController.playerTransform.position, trsPoolBuffRock[num].localPosition) < 5f);
    }

    /// <summary>
    /// Inclusive: a point exactly dist from the origin counts as near.
    /// </summary>
    private bool isNearCenterMap(Vector3 pos, int dist)
    {
        if (Vector3.Distance(pos, Vector3.zero) <= dist) return true;
        return false;
    }
}
