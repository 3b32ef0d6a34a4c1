/*
 * Runs a scripted guide battle on the big map. Start reads lightmap data and city positions from
 * JSON resources, spawns the cities, draws an arrow from each city to the first one and sends up
 * to fourteen tanks toward it. The order of mainCityList matters throughout: index 0 is the
 * target, and indices 1 to 14 are the tank start points. A loading coroutine drives the progress
 * bar while the scene model loads, and Update moves the tanks and turns on the target's fight
 * effect once one arrives. ShowDialog plays the plot lines one by one before the protect effect is
 * shown.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class NewBigMapGuide : MonoBehaviour
{
    private const string SceneFileName = "juntuan";
    private const string FightUnitName = "Bigmap_Tank";
    private const string ArrowPath = "Art/Prefab/Effect/gfarrow";

    /// <summary>
    /// Length in seconds of the Loading coroutine's progress loop.
    /// </summary>
    private const float LoadTime = 1.0f;

    private const float height = 2.06f;

    private const string CityName = "bigmap_city";

    /// <summary>
    /// One tank of the guide battle. It walks along its horizontal forward direction until it is
    /// close to endPos, then fires on a fixed cooldown. Its owner must call Update every frame.
    /// </summary>
    public class FightUnit
    {
        public Vector3 startPos;
        public Vector3 endPos;
        public bool isWalk;
        public float cd;
        public GameObject obj;

        /// <summary>
        /// Countdown to the next shot. Because it starts at 0, the first Fire happens on the first
        /// frame after the walk ends, and later shots follow every cd seconds.
        /// </summary>
        private float elpaseTime = 0;

        public void Update()
        {
            if (isWalk)
            {
                // Only the x and z parts of the forward vector are applied, at 5 units per second,
                // so the height set at spawn is kept.
                Vector3 value = obj.transform.forward * 5f * Time.deltaTime;
                obj.transform.position += new Vector3(value.x, 0, value.z);

                // Walking stops once the tank is within 15 units of endPos, so it halts short of
                // that point.
                if (Vector3.Distance(obj.transform.position, endPos) < 15f)
                {
                    isWalk = false;
                }
            }
            else
            {
                elpaseTime -= Time.deltaTime;

                if (elpaseTime <= 0f)
                {
                    obj.GetComponent<GroupFightTank>().Fire();
                    elpaseTime = cd;
                }
            }
        }
    }

    /// <summary>
    /// Filled by CreateFightUnit and advanced each frame by Update.
    /// </summary>
    public List<FightUnit> fightUnitList;

    public UIProgressBar loadingProgress;
    public GameObject loadingContainer;
    private bool isLoading = true;

    /// <summary>
    /// Filled by ReadBigmapLightMapInfo with one index and scale-offset entry per JSON object.
    /// </summary>
    private List<BigmapLightMapInfo> bigmapLightMapInfolist;

    public Transform fightUnitManager;
    public Transform groupBaseManger;

    public AudioSource audioSource;

    public FightCamera fightCamera;

    /// <summary>
    /// Cities in JSON order. Index 0 is the target of every arrow and tank.
    /// </summary>
    private List<GameObject> mainCityList;
    private List<GameObject> lineList;

    private bool fighting = false;

    public GameObject dialogOBJ;

    public GameObject BK;
    public UISprite icon1Sprite;
    public UISprite icon2Sprite;
    public UILabel nameLabel;
    public UILabel contentLabel;

    public GameObject endBKOBJ;

    public Transform Container;

    /// <summary>
    /// Icon scale after the screen-aspect adjustment. ShowPlot multiplies its highlight scales by
    /// this value so they stay relative to that adjustment.
    /// </summary>
    private float realScale = 1f;

    private List<Plot> PlotList;
    private int plotIndex;

    void Awake()
    {
        fightUnitList = new List<FightUnit>();
        bigmapLightMapInfolist = new List<BigmapLightMapInfo>();
        mainCityList = new List<GameObject>();
    }

    // Use this for initialization
    void Start()
    {
        // DrawLine, CreateFightUnit and the camera target all read mainCityList, so
        // ReadGroupBaseInfo has to run before them.
        ReadBigmapLightMapInfo();
        ReadGroupBaseInfo();
        DrawLine();
        CreateFightUnit();
        fightCamera.LookAt = mainCityList[0].transform.position;

        PlotList = Table.GetPlot(1000);
        StartCoroutine(Common.LoadSceneModel(SceneFileName, false));
        StartCoroutine(Loading());

        Common.AdjustScreenAspect2(Container);
        Common.AdjustScreenAspect(icon1Sprite.gameObject.transform);
        Common.AdjustScreenAspect(icon2Sprite.gameObject.transform);

        // Moves icon1 right and up by half its scaled size plus 5, and icon2 left by half its
        // width plus 15. A 200 by 100 sprite at scale 1 lands at (105, 55) and (-115, 55).
        realScale = icon1Sprite.gameObject.transform.localScale.x;

        Vector3 pos1 = new Vector3(icon1Sprite.gameObject.transform.localScale.x * (icon1Sprite.width / 2f) + 5f, icon1Sprite.gameObject.transform.localScale.y * (icon1Sprite.height / 2f) + 5f, 0f);
        Vector3 pos2 = new Vector3(-icon2Sprite.gameObject.transform.localScale.x * (icon2Sprite.width / 2f) - 15f, icon2Sprite.gameObject.transform.localScale.y * (icon2Sprite.height / 2f) + 5f, 0f);

        icon1Sprite.transform.localPosition = pos1;
        icon2Sprite.transform.localPosition = pos2;
    }

    // Update is called once per frame
    void Update()
    {
        // The fight effect on the target city is turned on once, when the first tank stops
        // walking. The fighting flag prevents repeats.
        for (int i = 0; i < fightUnitList.Count; i++)
        {
            fightUnitList[i].Update();

            if (!fighting && fightUnitList[i].isWalk == false)
            {
                mainCityList[0].GetComponent<GroupBase>().fightEffect.SetActive(true);
                fighting = true;
            }
        }
    }

    /// <summary>
    /// Spawns one tank per city from index 1 to 14, so mainCityList needs at least 15 entries. Each
    /// end point sits 40 units back from city 0 along the approach direction. With city 0 at (0, 3,
    /// 0) and city 1 at (100, 3, 0), the direction is (-1, 0, 0), endPos is (40, 3, 0), and the
    /// tank stops near x = 55.
    /// </summary>
    public void CreateFightUnit()
    {
        for (int i = 0; i < 14; i++)
        {
            FightUnit fightUnit = new FightUnit();

            fightUnit.obj = ResourceLoadManage.GetInstance().CloneResource2(FightUnitName, Vector3.zero, Quaternion.identity) as GameObject;

            if (fightUnit.obj != null)
            {
                fightUnit.obj.transform.parent = fightUnitManager;

                Vector3 start = mainCityList[0].transform.position - mainCityList[i + 1].transform.position;
                start.Normalize();
                // y is cleared after normalising, so a height difference between cities makes the
                // horizontal offset slightly shorter than 40.
                start.y = 0;

                fightUnit.startPos = mainCityList[i + 1].transform.position;
                fightUnit.obj.transform.position = fightUnit.startPos;
                fightUnit.endPos = mainCityList[0].transform.position - start * 40f;
                fightUnit.obj.transform.LookAt(fightUnit.endPos);
                fightUnit.isWalk = true;
                // Each tank gets its own cooldown between 3 and 4 seconds, so the shots are not
                // all in step.
                fightUnit.cd = Random.Range(3f, 4.0f);
                fightUnitList.Add(fightUnit);
            }
        }
    }

    /// <summary>
    /// Creates one city at (x, 3, z) under groupBaseManger. Its lightmap index and scale-offset
    /// come from GroupFightData's entry for the city prefab name, its title is hidden, its scale is
    /// 1.5 and it is named by id. It is appended to mainCityList, so the order of calls sets the
    /// city indices.
    /// </summary>
    public void CreateMainCity(string id, float x, float z)
    {
        Vector3 pos = new Vector3(x, 0f, z);
        pos.y += 3f;

        GameObject mainCity = ResourceLoadManage.GetInstance().CloneResource2(CityName, pos, Quaternion.identity) as GameObject;
        mainCity.transform.parent = groupBaseManger;
        mainCity.transform.position = pos;
        BigmapLightMapInfo bigmapLightMapInfo = GroupFightData.GetInstance().GetLightMapInfo(CityName);
        mainCity.GetComponent<Renderer>().lightmapIndex = bigmapLightMapInfo.index;
        mainCity.GetComponent<Renderer>().lightmapScaleOffset = bigmapLightMapInfo.lightMapInfo;

        mainCity.GetComponent<GroupBase>().UnShowTitle();
        mainCity.name = id;
        mainCity.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

        mainCityList.Add(mainCity);
    }

    /// <summary>
    /// Places one arrow at each city except the first and points it at city 0 through SetTarget.
    /// </summary>
    public void DrawLine()
    {
        for (int i = 1; i < mainCityList.Count; i++)
        {
            Vector3 orient = mainCityList[0].transform.position - mainCityList[i].transform.position;

            GameObject lineObj = ResourceLoadManage.GetInstance().CloneResource(ArrowPath, Vector3.zero, Quaternion.identity) as GameObject;
            lineObj.transform.parent = fightUnitManager;
            Vector3 pos = mainCityList[i].transform.position;
            lineObj.transform.position = pos;
            GroupFightArrow line = lineObj.GetComponent<GroupFightArrow>();
            line.SetTarget(mainCityList[0]);
        }
    }

    /// <summary>
    /// Each JSON object gives an ID and a position whose y value becomes the city's z coordinate,
    /// so x "10.5" and y "-3" yield a city at (10.5, 3, -3). Numbers are stored as strings and
    /// parsed with the invariant culture, so the decimal point is read the same regardless of
    /// device locale. If the asset is missing, no cities are created.
    /// </summary>
    private void ReadGroupBaseInfo()
    {
        TextAsset textAsset = ResourceLoadManage.GetInstance().GetResource("SceneSetting/GuideJunTuanPoint") as TextAsset;

        if (textAsset != null)
        {
            string str = textAsset.text;
            JsonData jsonData = JsonMapper.ToObject(str);
            JsonData gameObjects = jsonData["GameObjects"];

            for (int i = 0; i < gameObjects.Count; i++)
            {
                string name = (string)gameObjects[i]["ID"];
                JsonData position = gameObjects[i]["position"];
                float x = float.Parse((string)position["x"], CultureInfo.InvariantCulture);
                float y = float.Parse((string)position["y"], CultureInfo.InvariantCulture);

                CreateMainCity(name, x, y);
            }
        }
    }

    /// <summary>
    /// Reads each entry's name, its lightmap index floored to an int, and its x, y, z and w
    /// scale-offset values. All of these are stored as strings and parsed with the invariant
    /// culture.
    /// </summary>
    private void ReadBigmapLightMapInfo()
    {
        TextAsset textAsset = ResourceLoadManage.GetInstance().GetResource("SceneSetting/BigmapLightMapInfo") as TextAsset;

        if (textAsset != null)
        {
            string str = textAsset.text;
            JsonData jsonData = JsonMapper.ToObject(str);
            JsonData gameObjects = jsonData["GameObjects"];

            for (int i = 0; i < gameObjects.Count; i++)
            {
                BigmapLightMapInfo tmp = new BigmapLightMapInfo();

                string name = (string)gameObjects[i]["name"];
                tmp.name = name;
                tmp.lightMapInfo = new Vector4();
                JsonData lightMap = gameObjects[i]["LightingMap"];
                tmp.index = Mathf.FloorToInt(float.Parse((string)lightMap["Index"], CultureInfo.InvariantCulture));
                tmp.lightMapInfo.x = float.Parse((string)lightMap["x"], CultureInfo.InvariantCulture);
                tmp.lightMapInfo.y = float.Parse((string)lightMap["y"], CultureInfo.InvariantCulture);
                tmp.lightMapInfo.z = float.Parse((string)lightMap["z"], CultureInfo.InvariantCulture);
                tmp.lightMapInfo.w = float.Parse((string)lightMap["w"], CultureInfo.InvariantCulture);

                bigmapLightMapInfolist.Add(tmp);
            }
        }
    }

    /// <summary>
    /// Advances the bar for about LoadTime seconds of unscaled time. The bar starts near 0.25,
    /// reaches 0.65 halfway and is then set to 1. After that the background is shown, the loading
    /// container is hidden half a second later, the music starts and isLoading is cleared.
    /// </summary>
    private IEnumerator Loading()
    {
        for (float loadingTime = LoadTime; loadingTime > 0; loadingTime -= RealTime.deltaTime)
        {
            yield return new WaitForSeconds(RealTime.deltaTime);
            loadingProgress.value = 0.25f + Mathf.InverseLerp(LoadTime, 0, loadingTime) * 0.8f;
        }

        loadingProgress.value = 1f;

        BK.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        loadingContainer.SetActive(false);

        if (audioSource != null)
        {
            audioSource.Play();
        }

        isLoading = false;
    }

    /// <summary>
    /// Shows the dialog and its first plot line. Later lines follow through the typewriter's next
    /// callback.
    /// </summary>
    private void ShowDialog()
    {
        dialogOBJ.SetActive(true);

        ShowPlot();
    }

    private void ShowProtectEffect()
    {
        mainCityList[0].GetComponent<GroupBase>().fightEffect.SetActive(false);
        mainCityList[0].GetComponent<GroupBase>().protectEffect.SetActive(true);
        endBKOBJ.SetActive(true);
    }

    private void ShowNextPlot()
    {
        StartCoroutine(ShowLatePlot());
    }

    /// <summary>
    /// Waits 0.6 seconds after a line finishes before showing the next one.
    /// </summary>
    private IEnumerator ShowLatePlot()
    {
        yield return new WaitForSeconds(0.6f);
        ShowPlot();
    }

    /// <summary>
    /// Shows PlotList[plotIndex] with a typewriter effect at 30 characters per second for English
    /// and 15 otherwise, and chains ShowNextPlot as its completion callback. An empty npcIcon
    /// highlights icon1 and greys icon2; otherwise icon2 is shown and highlighted. icon2's negative
    /// x scale mirrors it. Once every plot has been shown, the protect effect replaces the fight
    /// effect.
    /// </summary>
    private void ShowPlot()
    {
        if (PlotList.Count > plotIndex)
        {
            Plot plot = PlotList[plotIndex];
            contentLabel.text = string.Empty;
            TypewriterEffect typewriterEffect = contentLabel.gameObject.AddComponent<TypewriterEffect>();

            typewriterEffect.next = ShowNextPlot;
            typewriterEffect.SetText(plot.Text);

            if (GameLangrage.languageType.Equals(GameLangrage.LanguageType.ENGLISH))
            {
                typewriterEffect.charsPerSecond = 30;
            }
            else
            {
                typewriterEffect.charsPerSecond = 15;
            }

            nameLabel.text = plot.npcName;

            if (plot.npcIcon == string.Empty)
            {
                icon1Sprite.color = Color.white;
                icon2Sprite.color = new Color(0.5f, 0.5f, 0.5f);

                icon1Sprite.gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f) * realScale;
                icon2Sprite.gameObject.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f) * realScale;
            }
            else
            {
                icon2Sprite.gameObject.SetActive(true);

                icon2Sprite.color = Color.white;
                icon1Sprite.color = new Color(0.5f, 0.5f, 0.5f);

                icon1Sprite.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f) * realScale;
                icon2Sprite.gameObject.transform.localScale = new Vector3(-1.1f, 1.1f, 1.1f) * realScale;
            }

            plotIndex++;
        }
        else
        {
            ShowProtectEffect();
        }
    }

    /// <summary>
    /// Sends guide event "5" to the SDK, then loads LoadingScene with NewPlayerSection set as the
    /// next scene name.
    /// </summary>
    public void ShowNewPlayerSection()
    {
        SDKManager.SendEventGuide("5");
        Game.GetInstance().nextSceneName = "NewPlayerSection";
        Application.LoadLevel("LoadingScene");
    }
}
