/*
 * Hides the quest display by deactivating the GameObject this component is on.
 */
using UnityEngine;

public class QuestTextController : MonoBehaviour {

    //Деактивируем отображение Квеста
    public void deactivate()
    {
        this.gameObject.SetActive(false);
    }
}
