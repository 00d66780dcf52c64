/*
 * Swaps the sprites of a creature's body, its top and bottom substructures and its assembly cores,
 * picking each sprite by 1-based kit numbers. changeSkin first finds the renderers on the player,
 * an enemy or the menu creature by the object's tag. It then writes the body, substructure and
 * core sprites in that order. Each left substructure is placed per body type and its right-hand
 * partner is mirrored from it. Cores are laid out as one piece or two from a fixed table of
 * offsets and scales, depending on the chosen model's dual flag.
 */
using UnityEngine;

//Структура сборочной модели (размер и отдельный спрайт)
[System.Serializable]
public class structCoreSprites
{
    public Sprite sprCore;
    /// <summary>
    /// When true, changeSkin lays the core out as two pieces from table slots 1 and 2; otherwise it
    /// uses slot 0 and hides the second renderer.
    /// </summary>
    public bool isDual;
}

//Скин существа
[System.Serializable]
public class structForms
{
    /// <summary>
    /// Indexed by a 1-based kit number minus one; the outer arrays in SkinController hold one such
    /// set per body type, indexed by kit_body_type - 1.
    /// </summary>
    public Sprite[] sprElement;
    public string name = "Form";
}

public class SkinController : MonoBehaviour
{
    //Тело
    public structForms[] sprBody;

    //Верхняя подсвязка
    public structForms[] sprSubstrT;

    //Нижняя подсвязка
    public structForms[] sprSubstrB;

    //Сборочные модели первой формы
    public structCoreSprites[] sprForm1Core;

    //Сборочные модели второй формы
    public structCoreSprites[] sprForm2Core;

    //Сборочные модели третьей формы
    public structCoreSprites[] sprForm3Core;

    //Коррекция координат и размеров сборочных моделей
    private float[,,] posCores = { { { 0.000f, 0.543f, 0.2f, 1.0f, 1.0f, 1.0f }, { 0.000f, 0.543f, 0.2f, 1.0f, 1.0f, 1.0f }, { 0.000f, 0.543f, 0.2f, 0, 0, 0 } },
                                 { { 0.001f, 0.543f, 0.2f, 1.0f, 1.0f, 1.0f }, { 0.001f, 0.543f, 0.2f, 0.4f, 0.4f, 0.4f }, { 0.001f, 0.543f, 0.2f, 0.4f, 0.4f, 0.4f } },
                                 { { 0.020f, 0.672f, 0.2f, 1.0f, 1.0f, 1.0f }, { 0.020f, 0.672f, 0.2f, 0.55f, 0.55f, 0.55f }, { 0.020f, 0.672f, 0.2f, 0, 0, 0 } } };

    //Смена скина объекту
    public void changeSkin(GameObject objMonster, int kit_body_type, int kit_body_view, int kit_substr, int kit_core)
    {
        //Указатель на отображение тела объекта
        SpriteRenderer objBody = null;

        //Указатель на отображение подсвязок объекта
        SpriteRenderer[] objSubstr = null;

        //Указатель на отображение сборочных моделей объекта
        SpriteRenderer[] objCore = null;

        //Если тело персонажа
        if (objMonster.tag == "Player")
        {
            // Player and menu renderers come from the shared GameLogic.LinkOnObj references, not
            // from objMonster's own components.
            objBody = GameLogic.LinkOnObj.plController.sprBody;
            objSubstr = GameLogic.LinkOnObj.plController.sprSubstr;
            objCore = GameLogic.LinkOnObj.plController.sprCores;
        }
        //Если тело врага
        else if (objMonster.tag == "Enemy")
        {
            // Enemies are many, so their renderers are read from the EnemyController on the passed
            // object itself.
            EnemyController scrEnemyController = objMonster.GetComponent<EnemyController>();
            objBody = scrEnemyController.sprBody;
            objSubstr = scrEnemyController.sprSubstr;
            objCore = scrEnemyController.sprCores;
        }
        //Если тело существа в маленьком окне
        else if (objMonster.tag == "MenuMonster")
        {
            objBody = GameLogic.LinkOnObj.menuMonsterController.sprBody;
            objSubstr = GameLogic.LinkOnObj.menuMonsterController.sprSubstr;
            objCore = GameLogic.LinkOnObj.menuMonsterController.sprCores;
        }
        else
        {
            // Objects with any other tag are left untouched.
            return;
        }

        //Отображаем тело
        if (kit_body_type > 0 && kit_body_view > 0 && kit_body_view <= sprBody[kit_body_type - 1].sprElement.Length)
        {
            // A 0 body type or view skips this step and keeps the current body sprite. Example:
            // type 2 with view 3 picks sprBody[1].sprElement[2].
            objBody.sprite = sprBody[kit_body_type - 1].sprElement[kit_body_view - 1];
        }
        //Отображаем подсвязки
        if (kit_substr > 0 && kit_substr <= sprSubstrT[kit_body_type - 1].sprElement.Length)
        {
            // Slots 0 and 1 are the left and right top substructures and share one sprite; slots 2
            // and 3 get no sprite here.
            objSubstr[0].sprite = sprSubstrT[kit_body_type - 1].sprElement[kit_substr - 1];
            objSubstr[1].sprite = sprSubstrT[kit_body_type - 1].sprElement[kit_substr - 1];
        }
        if (kit_substr > 0 && kit_substr <= sprSubstrB[kit_body_type - 1].sprElement.Length)
        {
            // Slots 4 and 5 are the bottom pair, picked with the same kit_substr index from the
            // bottom set.
            objSubstr[4].sprite = sprSubstrB[kit_body_type - 1].sprElement[kit_substr - 1];
            objSubstr[5].sprite = sprSubstrB[kit_body_type - 1].sprElement[kit_substr - 1];
        }

        //Положение подсвязки
        if (kit_body_type == 1)
        {
            // Only the left piece of each pair is placed per body type; a type outside 1 to 3
            // keeps their current positions.
            objSubstr[0].transform.localPosition = new Vector3(-0.168f, 0.333f, -0.2f);
            objSubstr[4].transform.localPosition = new Vector3(-0.240f, -0.176f, -0.2f);
        }
        else if (kit_body_type == 2)
        {
            objSubstr[0].transform.localPosition = new Vector3(0.063f, 0.27f, -0.2f);
            objSubstr[4].transform.localPosition = new Vector3(-0.132f, -0.118f, -0.2f);
        }
        else if (kit_body_type == 3)
        {
            objSubstr[0].transform.localPosition = new Vector3(-0.016f, 0.797f, -0.2f);
            objSubstr[4].transform.localPosition = new Vector3(-0.074f, 0.06f, -0.2f);
        }
        // Each right-hand piece mirrors its left partner across x, and slot 3 mirrors whatever
        // position slot 2 already has. Example: type 1 puts slot 0 at x -0.168, so slot 1 goes to
        // x 0.168.
        objSubstr[1].transform.localPosition = new Vector3(objSubstr[0].transform.localPosition.x * -1, objSubstr[0].transform.localPosition.y, objSubstr[0].transform.localPosition.z);
        objSubstr[3].transform.localPosition = new Vector3(objSubstr[2].transform.localPosition.x * -1, objSubstr[2].transform.localPosition.y, objSubstr[2].transform.localPosition.z);
        objSubstr[5].transform.localPosition = new Vector3(objSubstr[4].transform.localPosition.x * -1, objSubstr[4].transform.localPosition.y, objSubstr[4].transform.localPosition.z);


        //Отображаем ядра
        if (kit_core > 0)
        {
            // Stays false when kit_body_type is not 1 to 3, which leads to the single-core layout
            // below.
            bool isDual = false;
            switch (kit_body_type)
            {
                case 1:
                    {
                        if (kit_core > sprForm1Core.Length)
                        {
                            // An out-of-range core number is replaced by a random valid one;
                            // Random.Range with ints excludes the upper bound, so with 4 models
                            // the result is 1 to 4.
                            kit_core = Random.Range(1, sprForm1Core.Length + 1);
                        }
                        for (var i = 0; i < objCore.Length; i++)
                        {
                            // Every core renderer shows the same sprite, and the same model's flag
                            // is read on each pass.
                            objCore[i].sprite = sprForm1Core[kit_core - 1].sprCore;
                            isDual = sprForm1Core[kit_core - 1].isDual;
                        }
                        break;
                    }
                case 2:
                    {
                        if (kit_core > sprForm2Core.Length)
                        {
                            kit_core = Random.Range(1, sprForm2Core.Length + 1);
                        }
                        for (var i = 0; i < objCore.Length; i++)
                        {
                            objCore[i].sprite = sprForm2Core[kit_core - 1].sprCore;
                            isDual = sprForm2Core[kit_core - 1].isDual;
                        }
                        break;
                    }
                case 3:
                    {
                        if (kit_core > sprForm3Core.Length)
                        {
                            kit_core = Random.Range(1, sprForm3Core.Length + 1);
                        }
                        for (var i = 0; i < objCore.Length; i++)
                        {
                            objCore[i].sprite = sprForm3Core[kit_core - 1].sprCore;
                            isDual = sprForm3Core[kit_core - 1].isDual;
                        }
                        break;
                    }
            }

            if (isDual == true)
            {
                for (var i = 0; i < objCore.Length; i++)
                {
                    // posCores is indexed as [body type - 1, slot, value], where values 0 to 2 are
                    // a local position and 3 to 5 a local scale. Renderer i reads slot i + 1.
                    // Example: body type 2, renderer 1 reads slot 2 and gets scale 0.4.
                    objCore[i].transform.localPosition = new Vector3(posCores[(kit_body_type - 1), (i + 1), 0], posCores[(kit_body_type - 1), (i + 1), 1], posCores[(kit_body_type - 1), (i + 1), 2]);
                    objCore[i].transform.localScale = new Vector3(posCores[(kit_body_type - 1), (i + 1), 3], posCores[(kit_body_type - 1), (i + 1), 4], posCores[(kit_body_type - 1), (i + 1), 5]);
                }
            }
            else
            {
                // The single layout uses slot 0, which has scale 1 for every body type.
                objCore[0].transform.localPosition = new Vector3(posCores[(kit_body_type - 1), 0, 0], posCores[(kit_body_type - 1), 0, 1], posCores[(kit_body_type - 1), 0, 2]);
                objCore[0].transform.localScale = new Vector3(posCores[(kit_body_type - 1), 0, 3], posCores[(kit_body_type - 1), 0, 4], posCores[(kit_body_type - 1), 0, 5]);
                // Hides the second core by scaling it to zero; its sprite stays set.
                objCore[1].transform.localScale = Vector3.zero;
            }
        }
    }
}
