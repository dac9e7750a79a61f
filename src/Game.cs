/*
 * Holds app-wide static state for a Unity UI: a DPI-based scale, centimetre-to-pixel conversion,
 * paths under a persistent offline folder, and shared atlases, a font and a prefab. Each Init or
 * setter must run before the matching property is read, since the properties start as zero or
 * null.
 */
using UnityEngine;
using System.IO;
static public class Game
{
    static public void InitDpiScale()
    {
        // Unity reports dpi 0 when it is unknown, so the scale falls back to 1 instead of becoming
        // 0.
        if (Screen.dpi == 0f)
        {
            DpiScale = 1.0f;
        }
        else
            DpiScale = Screen.dpi / 130f;
    }

    static public float DpiScale
    {
        get;
        set;
    }

    static public Vector2 GetPixelCount(Vector2 cm)
    {
        if (Screen.dpi == 0f)
        {
            // When dpi is unknown, a fixed size is returned and cm is ignored.
            return new Vector2(86f, 86f);
        }
        // dpi / 2.54 is pixels per centimetre, e.g. 2.54 cm at 130 dpi gives 130 pixels before
        // GetUIRateDrag.
        return SelriRexCamera.GetUIRateDrag(new Vector2(Screen.dpi / 2.54f * cm.x, Screen.dpi / 2.54f * cm.y));
    }
    static public class UnitiveFolder
    {
        static public void CreatOfflineDocomentsFolder()
        {
            string offlineFolderPath = Application.persistentDataPath + "/offlineFolder";
            if (!Directory.Exists(offlineFolderPath))
            {
                //不存在该文档，创建文档。
                Directory.CreateDirectory(offlineFolderPath);
            }
        }
        static public string OfflineDocumentsAbsolutePathWithRelativelyPath(string relativelyPath)
        {
            // Creates the folder on first use so the returned path's parent exists.
            CreatOfflineDocomentsFolder();
            return Application.persistentDataPath + "/offlineFolder/" + relativelyPath;
        }
        static public string ApplicationCapImageOfflineRelativelyPath(string path)
        {
            CreatOfflineDocomentsFolder();
            // Android and iOS get a path relative to persistentDataPath; other platforms get the
            // absolute path.
            if (Application.platform==RuntimePlatform.Android|| Application.platform == RuntimePlatform.IPhonePlayer)
            {
                
                return "/offlineFolder/" + path;
                
            }
            else
            {
                return OfflineDocumentsAbsolutePathWithRelativelyPath(path);
            }
        }
    }
    static public class Atlas
    {
        static public void Init()
        {
            // Because of the "as" cast, a property stays null if its asset is missing or is not a
            // UIAtlas.
            Headers = Resources.Load("Atlases/Headers",typeof(UIAtlas)) as UIAtlas;
            Headers3 = Resources.Load("Atlases/Headers3", typeof(UIAtlas)) as UIAtlas;
            General = Resources.Load("Atlases/General", typeof(UIAtlas)) as UIAtlas;
        }
        static public UIAtlas Headers { get; private set; }
        static public UIAtlas Headers3 { get; private set; }
        static public UIAtlas General { get; private set; }
    }
    static public class Font
    {
        static public void Init(UIFont font)
        {
            FZHKFont = font;
        }
        static public UIFont FZHKFont { get; private set; }
    }

    static public class Prefab
    {
        static public GameObject GeneralTip { get; set; }

    }
}
