using UnityEngine;

/// <summary>
/// Carries only the pool index; this class has no behaviour of its own.
/// </summary>
public class ObjectLogic : MonoBehaviour
{
    //номер объекта в его пуле (камень с баффом - в AdditObjController.trsPoolBuffRock)
    public int objectID;
}
