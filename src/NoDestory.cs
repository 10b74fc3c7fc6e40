/*
 * Keeps itself, a newly created "UIResource" root and every GameObject in its list alive across
 * scene loads, so it can host coroutines that must outlive a scene. Callers pass a table name and
 * that table's text to LoadIable, which dispatches to the matching table singleton. Large tables
 * are fed to their singleton in slices, with short waits between slices, so parsing is spread over
 * several frames. UnLoadResource runs Resources.UnloadUnusedAssets as a coroutine, and quitting
 * the application disposes the download manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ObneTra;

public class NoDestory : MonoBehaviour
{
    /// <summary>
    /// Objects placed here, from the Inspector or added before the loop in Awake runs, are marked
    /// to survive scene loads; Awake also appends the UIResource root.
    /// </summary>
    public List<GameObject> m_ObjList = new List<GameObject>();

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // UIManager.Instance.mUIResFather is replaced by a new empty root named UIResource; adding
        // it to m_ObjList lets the loop below keep it across scene loads too.
        UIManager.Instance.mUIResFather = new GameObject();
        UIManager.Instance.mUIResFather.name = "UIResource";
        m_ObjList.Add(UIManager.Instance.mUIResFather);
        

        // Runs after the Add, so the new root is covered along with any entries already in the
        // list.
        foreach( GameObject temp in m_ObjList )
        {
            DontDestroyOnLoad( temp );
        }
        //如果设置了这个属性的GameObject对象
        //切换场景时不会被销毁
    }

    /// <summary>
    /// Static, so these values are shared by every instance and outlive any single scene.
    /// </summary>
    public static string g_DebugInfo = "No Debug Info";
    public static string g_WarnInfo = "No Warning Info";
    public static string g_ErrInfo = "No Error Info";
    static Dictionary<string, int> fh = null;

    Rect rc1 = new Rect(0, 0, 320, 50);
    Rect rc2 = new Rect(0, 50, 320, 50);
    Rect rc3 = new Rect(0, 100, 320, 50);



    public void UnLoadResource()
    {
        // The work runs as a coroutine on this persistent object, so it carries on through a scene
        // change.
        StartCoroutine(ClearResUnUse());
    }

    private IEnumerator ClearResUnUse()
    {
        Debug.Log("ClearResUnUse IN ......." + Time.time);
        // Unloading is asynchronous; yielding on the operation suspends the coroutine until the
        // unload completes, so the OUT log marks its end.
        AsyncOperation AsyncCallBack = Resources.UnloadUnusedAssets();
        AsyncCallBack.priority = 3;
        yield return AsyncCallBack;
        Debug.Log("ClearResUnUse OUT ......." + Time.time);
    }

    /// <summary>
    /// tablename selects the parser and txt is the whole table text; a name that matches no case
    /// loads nothing.
    /// </summary>
    public void LoadIable(string tablename, string txt)
    {
        StartCoroutine(LoadTable_ASync(tablename, txt));
    }

    /// <summary>
    /// nLen, i and nOneSize are declared in the item case; since all switch sections share one
    /// scope, the dungeons and passiveskills cases reassign them.
    /// </summary>
    private IEnumerator LoadTable_ASync(string tablename, string txt)
    {
        switch (tablename)
        {
            case "rolenormal":
                RoleTable.Instance.loadRoleTable(txt);
                break;
            case "itemarmor":
            case "itembloodimmortality":
            case "itemcommandimmortality":
            case "itemconsumable":
            case "itemdestiny":
            case "itemhull":
            case "itemkeel":
            case "itemsailpaddle":
            case "itemstatue":
            case "itemweapon":
            case "itemwiseimmortality":
            case "itemcombine":
            case "itemmaterial":
            case "itemgift":
            case "itemstone":
            case "itemlottery":

                // Item tables are split on '\n' and handed over 100 lines per call, with 0.1 s
                // between calls. For example, with 250 lines, i = 0, 1 and 2 pass (250 > 0, 100,
                // 200) and i = 3 stops (250 > 300 fails), giving three calls.
                string[] szString = txt.Split(new char[] { '\n' });
                int nLen = szString.Length;
                int i = 0;
                int nOneSize = 100;
                while (nLen > i * nOneSize)
                {
                    ItemTable.Instance.loadItemTable(szString, i, nOneSize); ;
                    yield return new WaitForSeconds(0.1f);
                    i++;
                }

                break;
            case "formations":
                FormationTable.Instance.loadFormationTable(txt);
                break;
            case "talknpc":
                TalkNpcTable.Instance.loadTalkNpcTable(txt);
                break;
            case "enemies":
                EnemyTable.Instance.loadEnemyTable(txt);
                break;
            case "dungeons":
                // Carriage returns and all double quotes are stripped from the whole text before
                // splitting, unlike the item path, whose lines keep any '\r'.
                string replace = txt.Replace("\r", string.Empty).Replace("\"", string.Empty);
                string[] szDungeons = replace.Split(new char[] { '\n' });
                nLen = szDungeons.Length;
                i = 0;
                nOneSize = 100;
                while (nLen > i * nOneSize)
                {
                    DungeonTable.Instance.loadDungeonTable(szDungeons, i, nOneSize); ;
                    yield return new WaitForSeconds(0.1f);
                    i++;
                }
                break;
            case "dungeongroup":
                DungeonGroupTable.Instance.loadDungeonGroupTable(txt);
                break;
            case "maps":
                MapTable.Instance.loadMapTable(txt);
                break;
            case "passiveskills":
                // The converter is initialised before any passive skill line is parsed. Slices
                // here are 50 lines, so 120 lines take three calls (i = 0, 1, 2).
                MagicAttributeConverter.init();
                string[] szString1 = txt.Split(new char[] { '\n' });
                nLen = szString1.Length;
                i = 0;
                nOneSize = 50;
                while( nLen > i * nOneSize )
                {
                    PassiveSkillTable.Instance.loadPassiveSkillTable(szString1, i, nOneSize);;
                    yield return new WaitForSeconds(0.1f);
                    ++i;
                }

                break;
            case "formationupgrade":
                FormationUpgradeTable.Instance.loadFormationUpgradeTable(txt);
                break;
            case "guidestep":
                GuideStepTable.Instance.loadGuideStepTable(txt);
                break;
            case "namepart0":
                NameTable.Instance.loadNamePart0(txt);
                break;
            case "namepart1":
                NameTable.Instance.loadNamePart1(txt);
                break;
            case "lowdownload":
                LowDownLoadTab.Instance.loadLowDownLoadTable(txt);
                break;
            case "juqing":
                JuqingTable.Instance.LoadTable(txt);
                break;
            case "skills_c":
                SkillEffectTable.Instance.LoadTable(txt);
                break;
            case "objects":
                ObjectTable.Instance.loadTable(txt);
                break;
            case "state_c":
                StateEffectTable.Instance.LoadTable(txt);
                break;
            case "loadingtips":
                LoadingTipsTab.Instance.LoadTipsTable(txt);
                break;
            case "guidtrigger":
                GuidTriggerTable.Instance.loadTable(txt);
                break;
            case "config":
                ConfigTable.Instance.loadTable(txt);
                break;
            case "npcdlgtxt":
                NpcDlgTable.Instance.loadTable(txt);
                break;
            case "vipdesc":
                VipDescTable.Instance.loadVipDescTable(txt);
                break;
            case "uinotice":
                TUINotice.Instance.loadTable(txt);
                break;
            case "fightsoulstate":
                HeroesFightStateTable.Instance.loadHeroesFightStateTable(txt);
                break;
            case "skytempleenemy":
                SkyTempleTable.Instance.loadSkyTempleTable(txt);
                break;
        }
        // Every table name, including an unrecognised one, ends with a 0.01 s wait before the
        // coroutine finishes.
        yield return new WaitForSeconds(0.01f);

    }

    void OnApplicationQuit()
    {
        // Download manager resources are released when the application quits.
        DownloadManager.Instance.UDispose();
    }

        
    void OnGUI()
    {
    }
}
