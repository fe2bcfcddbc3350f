/*
 * Thin wrappers over Unity's Resources API: each method builds a path from a fixed folder prefix
 * plus an index or name and loads a prefab, sprite, material or text asset. Single-asset loads
 * return null when nothing is at the path. The LoadAll-and-index methods need the index to fall
 * inside the returned array. LoadDataConfig supplies BinDataReader with raw config bytes.
 */
using UnityEngine;



public class ResManager : Singleton<ResManager>

{

   

    public GameObject LoadLv(int lv)

    {

        // Example: LoadLv(3) loads the path LV/Lv_3.
        return Resources.Load<GameObject>("LV/Lv_" + lv);

    }



    /// <summary>

    /// 加载激光

    /// </summary>

    /// <param name="index"></param>

    /// <returns></returns>

    public GameObject LoadJiGuang(int index)

    {

        return Resources.Load<GameObject>("Prop/JiGuang/laser_" + index);

    }

    /// <summary>

    /// 加载植物

    /// </summary>

    /// <returns></returns>

    public GameObject LoadPlant(int index)

    { 

        // There is no separator before the index, so LoadPlant(2) asks for Fruit/Fort2.
        return Resources.Load<GameObject>("Fruit/Fort" + index);

    }

    /// <summary>

    /// 加载丧尸提示UI预设物

    /// </summary>

    /// <returns></returns>

    public GameObject LoadEnemyCreate()

    {

        return Resources.Load<GameObject>("EnemyCreate");

    }

    /// <summary>

    /// 加载皮肤

    /// </summary>

    /// <param name="index"></param>

    /// <returns></returns>

    public GameObject LoadPlayerSkin(int index)

    {

        return Resources.Load<GameObject>("PlayerSkin/PlayerSkin_" + index);

    }

    public GameObject LoadSkin(string name)
    {
        return Resources.Load<GameObject>("Prefabs/PlayerSkin/"+name);
    }

    public GameObject LoadSkinUIItem(string name)
    {
        // LoadSkinUIItem and LoadSprits share the UI folder and differ only in asset type.
        return Resources.Load<GameObject>("UI/" + name);
    }



    /// <summary>

    /// 加载UI Bg

    /// </summary>

    /// <param name="id"></param>

    /// <returns></returns>

    public Sprite LoadBgImg(int id)

    {

        return Resources.Load<Sprite>("UI/beijing" + id);

    }



    /// <summary>

    /// 加载UISkin Bg

    /// </summary>

    /// <param name="id"></param>

    /// <returns></returns>

    public Sprite LoadSkinBgImg(int id)

    {

        return Resources.Load<Sprite>("UI/Skin/pf_" + id);

    }



    /// <summary>

    /// 加载泉眼材质

    /// </summary>

    /// <param name="id"></param>

    /// <returns></returns>

    public Material LoadQiuKuangMaterial(int id)

    {

        return Resources.Load<Material>("Material/QiuKuang_" + id);

    }

    /// <summary>

    /// 加载金子材质

    /// </summary>

    public Material LoadGoldMaterial()

    {

        return Resources.Load<Material>("Material/JinShu");

    }

    /// <summary>

    /// 加载流星材质

    /// </summary>

    public Material LoadPlaneMateril(int id)

    {

        // Uses the Materials folder, unlike the Material folder of the two methods above.
        return Resources.Load<Material>("Materials/plane"+id);

    }



    /// <summary>

    /// 加载导弹材质

    /// </summary>

    public Material LoadQiangMateril(int id)

    {

        return Resources.Load<Material>("Materials/qiang" + id);

    }



    public Sprite LoadSprits(string name)

    {

        return Resources.Load<Sprite>("UI/" + name);

    }



    public Sprite LoadSignSprits(int id)

    {

        return Resources.Load<Sprite>("UI/sign_"+id);

    }

    /// <summary>

    /// 加载人物头像编号

    /// </summary>

    public Sprite[] LoadPlayerSprits()

    {

        // Returns all sprites found at this path, or an empty array when there are none.
        return Resources.LoadAll<Sprite>("UI/YLZJ_Players");

    }



    /// <summary>

    /// 加载天赋

    /// </summary>

    public Sprite LoadToolSprits(int id)

    {

        // Loads the whole sprite set on each call and picks one by position; an id outside the
        // array throws IndexOutOfRangeException.
        return Resources.LoadAll<Sprite>("UI/ToolTj")[id];

    }

    public  Sprite LoadJGSprits(int id)
    {
        return Resources.LoadAll<Sprite>("UI/Skin/JGSkinTj")[id];
    }

    public Sprite LoadSkinSprits(int id)
    {
        return Resources.LoadAll<Sprite>("UI/Skin/PlayerSkinTj")[id];
    }
    /// <summary>

    /// 加载背包类型

    /// </summary>

    public Sprite[] LoadPackSprits()

    {

        return Resources.LoadAll<Sprite>("UI/YLZJ_Packs");

    }



    public byte[] LoadDataConfig(string path)

    {

        byte[] dataBytes = null;

        TextAsset textAsset = Resources.Load<TextAsset>(path);

        // A missing asset is logged and leaves dataBytes null; the second check then logs again
        // and returns null.
        if (textAsset != null)

        {

            dataBytes = textAsset.bytes;

        }

        else

        {

            Debug.LogError("Cannot find data config, path: " + path);

        }



        if (dataBytes != null)

        {

            return dataBytes;

        }

        else

        {

            Debug.LogError("Cannot find data in path: " + path);

            // BinDataReader passes this straight into a MemoryStream, whose constructor throws
            // ArgumentNullException on null.
            return null;

        }

    }



    /// <summary>
    /// Nothing to set up; both hooks exist only because Singleton requires them.
    /// </summary>
    protected override void Init()

    {

    }



    protected override void UnInit()

    {

    }

}
