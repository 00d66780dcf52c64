/*
 * Handles trigger contacts for food and buff rocks. GameLogic respawns food that touches a black
 * hole, a solid let or a buff rock. A charged buff rock touched by a body becomes spent: it swaps
 * its sprite, hides its first child and starts its reload timer. An enemy that touches it then
 * looks for food, while the player gets one of five buffs at random.
 */
using System;
using UnityEngine;

public class EatController : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (gameObject.tag == "Food")
        {
            // Lets count only through non-trigger colliders, so a let's trigger area alone does
            // not move food.
            if (coll.gameObject.tag == "BlackHole" || (coll.gameObject.tag == "Let" && !coll.isTrigger )|| coll.gameObject.tag == "BuffRock")
            {
                GameLogic.LinkOnObj.spawnEat(gameObject);
            }
        }
        if (gameObject.tag == "BuffRock")
        {

            if (coll.gameObject.tag == "PlayerBody" || coll.gameObject.tag == "EnemyBody")
            {
                int ind = gameObject.GetComponent<ObjectLogic>().objectID;

                // objectID indexes both the reload timers and the rock pool; a nonzero timer means
                // the rock is still recharging.
                if (ind >= 0 && ind < GameLogic.LinkOnObj.buffRockReloadTime.Length && GameLogic.LinkOnObj.buffRockReloadTime[ind] == 0)
                {
                    AdditObjController.LinkOnObj.trsPoolBuffRock[ind].GetComponent<SpriteRenderer>().sprite = GameLogic.LinkOnObj.sprBuffRock[0];
                    AdditObjController.LinkOnObj.trsPoolBuffRock[ind].GetChild(0).gameObject.SetActive(false);
                    GameLogic.LinkOnObj.buffRockReloadTime[ind] = All_Variables.buffRockReloadTime;

                    if (coll.gameObject.tag == "EnemyBody")
                    {
                        EnemyController EC = coll.gameObject.transform.parent.GetComponent<EnemyController>();
                        EC.findNearFood();
                        EC.removeNotChangeDir();
                    } else
                    {
                        int rnd = 1;
                        // Range(0,100) yields 0 to 99, split into five 20-wide bands that each
                        // give one buff with a 20% chance; for example, 37 falls in the second
                        // band and gives BUFF_MUL_DNA.
                        int chance = UnityEngine.Random.Range(0, 100);

                        if (chance < 20)
                        {
                            rnd = PlayerController.BUFF_BONUS_DNA;
                        } else if (chance < 40)
                        {
                            rnd = PlayerController.BUFF_MUL_DNA;
                        } else if (chance < 60)
                        {
                            rnd = PlayerController.BUFF_INC_DAMAGE;
                        } else if (chance < 80)
                        {
                            rnd = PlayerController.BUFF_INC_SPEED;
                        } else if (chance < 100)
                        {
                            rnd = PlayerController.BUFF_GODMODE;
                        }

                        GameLogic.LinkOnObj.plController.giveBuff(rnd);
                    }
                }
            }
        }
    }
}
