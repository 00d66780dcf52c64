using UnityEngine;

//Существо в окне меню: его скин меняет SkinController
public class MenuMonsterController : MonoBehaviour
{
    /// <summary>
    /// Dressed with the same body sprite as the player's monster.
    /// </summary>
    public SpriteRenderer sprBody;
    public SpriteRenderer[] sprSubstr;
    public SpriteRenderer[] sprCores;
    public GameObject objUIMonster;
}
