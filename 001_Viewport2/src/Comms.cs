/*
 * Runs the viewport end of a link with another process: text commands arrive over a PipeService,
 * are split on '|' and queued onto the Unity main thread, where they change the camera, sky,
 * water, lights, quality, brush or progress bars. Height and color data don't travel through the
 * pipe; a command only names a resolution, and the floats are read from SharedArray buffers whose
 * names derive from a base name given on the command line. Those floats are copied into cached
 * textures that drive displacement and albedo on the SURFACE materials. Each frame, key presses
 * and brush clicks go back over the same pipe. Start must run before any command arrives, because
 * it opens the buffers, the pipe and the textures.
 */
using System;
using System.Globalization;
using System.Linq;
using SharedMemory;
using UnityEngine;
using UnityEngine.UI;
using Viewport2.Assets.Scripts;
using Color = UnityEngine.Color;

// ReSharper disable once CheckNamespace
public class Comms : MonoBehaviour {
  /// <summary>
  /// Frame rate applied in Start; SetQuality replaces it.
  /// </summary>
  private int targetFPS = 30;

  private PipeService pipe;
  /// <summary>
  /// Base name for every shared buffer; replaced when a "guid:" argument is given.
  /// </summary>
  private string BufferName = "GaeaTest";
  /// <summary>
  /// Height buffers indexed by BufferIndex: 0 for 512 and any unknown size, 1 for 1024, 2 for 2048,
  /// 3 for 4096.
  /// </summary>
  private SharedArray<float>[] buffer;
  /// <summary>
  /// Color buffers with the same indexing, read by SetColor as three floats per pixel.
  /// </summary>
  private SharedArray<float>[] colorBuffer;
  /// <summary>
  /// Shared by SetHeightfield, ResizeTerrain and SetColor; SetColor has no size of its own and
  /// reads whichever buffer the last height or resize command chose.
  /// </summary>
  private int BufferIndex;
  /// <summary>
  /// Picks which cached texture receives data and bounds the edge-copy loops; only ResizeTerrain
  /// changes it.
  /// </summary>
  private int TerrainSize = 512;
  /// <summary>
  /// The r textures are RGBA32 for color and the t textures RFloat for height; each is made once in
  /// MakeTextures and overwritten by every update at its size.
  /// </summary>
  private Texture2D r512;
  private Texture2D r1024;
  private Texture2D r2048;
  private Texture2D r4096;
  private Texture2D t512;
  private Texture2D t1024;
  private Texture2D t2048;
  private Texture2D t4096;

  /// <summary>
  /// Gates terrain resizing in SetTerrainHeight and the brush raycast in ProcessKeyStrokes.
  /// </summary>
  public bool IsErosionStudioActive;
  public bool WasErosionStudioActive;
  /// <summary>
  /// Holds terrainObjectSize times the last height factor, e.g. 20 * 0.5 = 10.
  /// </summary>
  public float lastHeight = 20;
  public float terrainObjectSize = 20;

  [Header("Scene Objects")]
  public GameObject SURFACE;
  public Camera CAMERA;
  public Camera SKYCAM;
  public Camera POSTCAM;
  public GameObject DecoGrid;
  public GameObject DecoCompass;
  public GameObject BrushLight;
  public GameObject Sunlight;
  public GameObject Water;
  public GameObject ProgressBar;
  public GameObject TotalProgressBar;
  [Header("Options")]
  public bool IsVerbose;
  public bool useAlt;
  [Header("Cursors")]
  public Texture2D BusyCursor;
  public Texture2D CkHeavy;
  public Texture2D CkRocksLarge;
  public Texture2D CkRocksSmall;
  public Texture2D CkSedimentary;
  public Texture2D CkStandard;
  public Texture2D CkWide;
  public Texture2D PrecisionCursor;

  private bool turntable;

  // Use this for initialization
  private void Start() {
    // Threads without an explicit culture now format and parse numbers with a period as the
    // decimal separator.
    CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-US");
    Application.targetFrameRate = targetFPS;
    Screen.fullScreenMode = FullScreenMode.Windowed;
    var args = Environment.GetCommandLineArgs();
    // The first argument containing "guid:" wins, and every "guid:" inside it is removed.
    if (args.Any(c => c.Contains("guid:"))) {
      BufferName = args.First(c => c.Contains("guid:")).Replace("guid:", "");
    }

    // Array order must match the BufferIndex mapping used in SetHeightfield and ResizeTerrain.
    buffer = new[] {
          new SharedArray<float>(BufferName),
          new SharedArray<float>(BufferName + "-1"),
          new SharedArray<float>(BufferName + "-2"),
          new SharedArray<float>(BufferName + "-4")
      };
    colorBuffer = new[] {
          new SharedArray<float>(BufferName + "-c"),
          new SharedArray<float>(BufferName + "-1c"),
          new SharedArray<float>(BufferName + "-2c"),
          new SharedArray<float>(BufferName + "-4c")
      };
    try {
      int port = 3363;
      if (args.Any(c => c.Contains("port:"))) {
        // On a value that doesn't parse, TryParse leaves port at 0 rather than the default.
        int.TryParse(args.First(c => c.Contains("port:")).Replace("port:", ""), out port);
      }

      pipe = new PipeService(port, 1024);
      // Every received text goes to Pipe_OnRead; if construction throws, the error is logged and
      // the application asked to quit.
      pipe.OnRead += Pipe_OnRead;
    }
    catch (Exception e) {
      Debug.LogError(e.Message);
      CleanExit();
    }
    MakeTextures();
    // Closes all eight shared arrays when the application quits, including through CleanExit.
    Application.quitting += CloseBuffers;
  }
  private void Update() {
    ProcessKeyStrokes();
  }

  private void Pipe_OnRead(string text) {
    // Commas become periods before splitting so decimals parse either way, e.g. "0x17|0,5" gives
    // ["0x17", "0.5"]; a comma inside a text field such as a screenshot path becomes a period too.
    // Empty fields are dropped, so "0x01||" gives ["0x01"].
    string[] raw = text.Replace(",", ".").Split(new[] {
          "|"
        }, StringSplitOptions.RemoveEmptyEntries);
    if (IsVerbose) {
      // Verbose logging skips the listed codes, which include the height, color and both progress
      // messages.
      if (raw[0] != "0x26" && raw[0] != "0x28" && raw[0] != "0x27" && raw[0] != "0x03" && raw[0] != "0x04") {
        Log(text);
      }
    }

    try {
      // The switch runs later on the main thread, after this method has returned, since scene
      // objects are touched there.
      UnityMainThreadDispatcher.Instance().Enqueue(() => {
            switch (raw[0]) {

              case "0x01":
                // Answers "0x01" with "0x02".
                pipe.Send("0x02");
                break;

              case "0x03": //Height
                SetHeightfield(raw[1]);
                break;

              case "0x04": //Color
                SetColor(raw[1]);
                break;

              case "0x05": //EXIT
                CleanExit();
                break;
              case "0x22": // Change skybox
                SetSkyBox(Convert.ToInt32(raw[1]));
                break;
              case "0x06": // Resize Terrain
                ResizeTerrain(Convert.ToInt32(raw[1]));
                break;
              case "0x30": // Mouse Preferences
                SetMouseYInvert(raw[1] == "1");
                SetUseAlt(raw[2] == "1");
                SetMouseKey(raw[3] == "1");
                break;
              case "3x01": // Skycolor
                SetSkyColor(float.Parse(raw[1], CultureInfo.InvariantCulture), float.Parse(raw[2], CultureInfo.InvariantCulture), float.Parse(raw[3], CultureInfo.InvariantCulture));
                break;
              case "1x02": //Screenshot
                // raw[1] is the output path and raw[2] the supersize factor.
                TakeScreenshot(raw[1], int.Parse(raw[2]));

                break;
              case "0x13": //Turntable
                break;

              case "0x14": //ErosionStudio
                ToggleErosionStudio(raw[1] == "1");
                break;

              case "0x17": //Waterlevel
                SetWaterLevel(float.Parse(raw[1], CultureInfo.InvariantCulture));
                break;

              case "0x08": //EnableWater
                ToggleWater(raw[1] == "1");
                break;

              case "0x18": //Set Sun
                // Field 1 is passed as altitude and field 2 as azimuth, the reverse of the
                // parameter order.
                SetSunPosition(float.Parse(raw[2], CultureInfo.InvariantCulture), float.Parse(raw[1], CultureInfo.InvariantCulture));
                break;

              case "0x20": // Set Terrain Height
                SetTerrainHeight(float.Parse(raw[1], CultureInfo.InvariantCulture));
                break;

              case "0x23": // Make Collider
                MakeCollider();
                break;

              case "0x24": // Set Optimization
                SetOptimization(int.Parse(raw[1]));
                break;

              case "0x25": // Set Quality
                SetQuality(int.Parse(raw[1]));
                break;
              case "0x26": // Set Progress
                SetProgress(float.Parse(raw[1], CultureInfo.InvariantCulture));
                break;

              case "0x27": // Set Total Progress
                SetTotalProgress(float.Parse(raw[1], CultureInfo.InvariantCulture));
                break;

              case "0x29": // SET BRUSH
                SetBrush(raw);
                break;

              case "2x03": // Set Decorations
                ToggleDecorations(int.Parse(raw[1]), int.Parse(raw[2]));
                break;

              case "3x02": // Spin
                // Unlike most cases, this float parses with the current culture.
                Animate(int.Parse(raw[1]), float.Parse(raw[2]));
                break;

              case "0x12": // Enable Camera
                EnableCamera(raw[1] == "1");
                break;
              case "2x02":
                GetCamera();
                break;
              case "2x01": //         SetCamera
                SetCamera(raw);
                break;
            }
          });
    }
    catch (Exception e) {
      Log("uex|" + (text ?? "null") + "|" + e.Message + e.StackTrace);
    }
  }

  private void EnableCamera(bool enabled) {
    CAMERA.gameObject.GetComponent<StrategyCam>().enabled = enabled;
  }

  private void GetCamera() {
    // Replies "2x02|x|y|z|rx|ry|rz", the same field order SetCamera reads.
    pipe.Send("2x02|" + CAMERA.transform.position.x + "|" + CAMERA.transform.position.y + "|" + CAMERA.transform.position.z + "|" + CAMERA.transform.eulerAngles.x + "|" + CAMERA.transform.eulerAngles.y + "|" + CAMERA.transform.eulerAngles.z);
  }

  private void SetCamera(string[] raw) {
    // StrategyCam stays off until a "0x12|1" command turns it back on.
    CAMERA.gameObject.GetComponent<StrategyCam>().enabled = false;
    CAMERA.gameObject.transform.position = new Vector3(float.Parse(raw[1]), float.Parse(raw[2]), float.Parse(raw[3]));
    CAMERA.gameObject.transform.eulerAngles = new Vector3(float.Parse(raw[4]), float.Parse(raw[5]), float.Parse(raw[6]));
  }

  private void SetSkyBox(int v) {
    SKYCAM.gameObject.SetActive(v == 1);
    POSTCAM.gameObject.SetActive(v == 1);
    // With 1 the skybox cameras run and CAMERA leaves the color buffer as is; any other value
    // hides them and clears to the color set by SetSkyColor.
    CAMERA.clearFlags = v == 1 ? CameraClearFlags.Nothing : CameraClearFlags.SolidColor;
  }

  private void SetSkyColor(float r, float g, float b) {
    CAMERA.backgroundColor = new Color(r, g, b);
  }

  private void ToggleDecorations(int type, int value) {
    // Type 0 is the grid and 1 the compass; other types are ignored, and any value but 1 hides.
    switch (type) {
      case 0:
        DecoGrid.SetActive(value == 1);
        break;
      case 1:
        DecoCompass.SetActive(value == 1);
        break;
    }
  }

  private void ToggleWater(bool b) {
    Water.SetActive(b);
  }

  public void SetSunPosition(float azimuth, float altitude) {
    // Altitude becomes the X pitch and azimuth the Y heading.
    Sunlight.transform.localEulerAngles = new Vector3(altitude, azimuth, 0);
  }

  private void SetTerrainHeight(float height) {
    // E.g. height 0.5 gives lastHeight 10 and _Displacement 1.0; the terrain is resized only while
    // ErosionStudio is active, otherwise lastHeight is just stored.
    lastHeight = terrainObjectSize * height;
    if (IsErosionStudioActive) {
      Terrain.activeTerrain.terrainData.size = new Vector3(terrainObjectSize, lastHeight, terrainObjectSize);
      Terrain.activeTerrain.Flush();
    }
    SURFACE.GetComponent<Renderer>().materials[0].SetFloat("_Displacement", height * 2);
    SURFACE.GetComponent<Renderer>().materials[1].SetFloat("_Displacement", height * 2);
  }

  private void SetWaterLevel(float height) {
    // Only the Y scale changes, so the water keeps its footprint.
    Water.transform.localScale = new Vector3(Water.transform.localScale.x, height, Water.transform.localScale.z);
  }

  private void SetOptimization(int quality) {
    string path;
    // 1 loads Constant_LOD1, 2 loads Constant, any other value Constant_LOD2; the old shared mesh
    // is unloaded before the new one is assigned.
    switch (quality) {
      case 1:
        path = "Meshes/Constant_LOD1";
        break;
      case 2:
        path = "Meshes/Constant";
        break;
      default:
        path = "Meshes/Constant_LOD2";
        break;
    }
    Resources.UnloadAsset(SURFACE.GetComponent<MeshFilter>().sharedMesh);
    SURFACE.GetComponent<MeshFilter>().mesh = Resources.Load<Mesh>(path);
  }

  private void SetQuality(int quality) {
    QualitySettings.SetQualityLevel(quality);
    // Levels 0 to 3 map to 20, 30, 60 and 60 fps; other levels keep the previous targetFPS.
    switch (quality) {
      case 0:
        targetFPS = 20;
        break;
      case 1:
        targetFPS = 30;
        break;
      case 2:
        targetFPS = 60;
        break;
      case 3:
        targetFPS = 60;
        break;
    }
    Application.targetFrameRate = targetFPS;
  }

  private void SetHeightfield(string channel) {
    try {
      // The channel is a resolution; a non-numeric one throws and is logged through the catch
      // below.
      switch (int.Parse(channel)) {
        case 1024:
          BufferIndex = 1;
          break;
        case 2048:
          BufferIndex = 2;
          break;
        case 4096:
          BufferIndex = 3;
          break;
        default:
          BufferIndex = 0;
          break;
      }
      float[] raw = buffer[BufferIndex].ToArray<float>();
      Texture2D tex = GetTexture(TerrainSize, true);
      // Four bytes per float, so a 512 buffer holds 262,144 floats and 1,048,576 bytes; the
      // texture chosen by TerrainSize must match that byte count.
      byte[] target = new byte[raw.Length * 4];
      Buffer.BlockCopy(raw, 0, target, 0, target.Length);
      tex.LoadRawTextureData(target);
      // Row 0 and column 0 repeat their neighbours; by the corner step (1,0) already holds (1,1),
      // so (0,0) ends up with (1,1)'s value.
      for (int i = 0; i < TerrainSize; i++) {
        tex.SetPixel(0, i, tex.GetPixel(1, i));
        tex.SetPixel(i, 0, tex.GetPixel(i, 1));
      }
      tex.SetPixel(0, 0, tex.GetPixel(1, 0));
      tex.Apply();
      // Both materials share one displacement texture.
      SURFACE.GetComponent<Renderer>().materials[0].SetTexture("_DisplacementTex", tex);
      SURFACE.GetComponent<Renderer>().materials[1].SetTexture("_DisplacementTex", tex);
    }
    catch (Exception e) {
      Log("ex|" + channel + "|" + e.Message);
    }
  }
  private void MakeCollider() {
    // Always reads the 512 buffer, whatever TerrainSize is.
    float[] heights = buffer[0].ToArray<float>();
    float[,] heightmap = new float[513, 513];
    for (int i = 0; i < 512; i++) {
      for (int j = 0; j < 512; j++) {
        // Source rows are flipped and columns shifted by one into the 513 grid, e.g. heights[0]
        // lands at [512, 1]; row 0 and column 0 stay empty until the next loop.
        heightmap[512 - i, j + 1] = heights[i * 512 + j];
      }
    }
    for (int i = 0; i < 513; i++) {
      heightmap[0, i] = heightmap[1, i];
      heightmap[i, 0] = heightmap[i, 1];
    }
    Terrain.activeTerrain.terrainData.SetHeightsDelayLOD(0, 0, heightmap);
    Terrain.activeTerrain.Flush();
    // The terrain is not drawn; its collider is what ProcessKeyStrokes raycasts against.
    Terrain.activeTerrain.drawHeightmap = false;
  }

  /// <summary>
  /// channel is only used in the error message.
  /// </summary>
  private void SetColor(string channel) {
    try {
      float[] colors = colorBuffer[BufferIndex].ToArray<float>();
      Texture2D tex = GetTexture(TerrainSize);
      int index = 0;
      var data = tex.GetRawTextureData<Color32>();
      for (int i = 0; i < data.Length; i++) {
        // Each channel is capped at 1 then scaled and truncated, e.g. 0.5 gives 127 and 1.7 gives
        // 255; the writes go straight into the texture's raw data before Apply.
        data[i] = new Color32((byte)(Mathf.Min(colors[index], 1.0f) * 255), (byte)(Mathf.Min(colors[index + 1], 1.0f) * 255), (byte)(Mathf.Min(colors[index + 2], 1.0f) * 255), 255);
        index = index + 3;
      }
      // Same edge copy as for the heightfield.
      for (int i = 0; i < TerrainSize; i++) {
        tex.SetPixel(0, i, tex.GetPixel(1, i));
        tex.SetPixel(i, 0, tex.GetPixel(i, 1));
      }
      tex.SetPixel(0, 0, tex.GetPixel(1, 0));
      tex.Apply();
      // Only the first material gets the albedo.
      SURFACE.GetComponent<Renderer>().materials[0].SetTexture("_Albedo", tex);
    }
    catch (Exception e) {
      Debug.Log(e.Message);
      Debug.Log(e.StackTrace);
      Log("ex|" + channel + "|" + e.Message);
    }
  }

  private void ResizeTerrain(int newsize) {
    // An unsupported size selects buffer 0 and the 512 textures, but TerrainSize keeps the given
    // value.
    TerrainSize = newsize;
    switch (newsize) {
      case 1024:
        BufferIndex = 1;
        break;
      case 2048:
        BufferIndex = 2;
        break;
      case 4096:
        BufferIndex = 3;
        break;
      default:
        BufferIndex = 0;
        break;
    }
  }

  private void MakeTextures() {
    // No mipmaps and clamped edges; color textures are sRGB and height textures linear, and the
    // RFloat 4096 alone takes 4096 * 4096 * 4 = 67,108,864 bytes.
    r512 = new Texture2D(512, 512, TextureFormat.RGBA32, false, false) {
      wrapMode = TextureWrapMode.Clamp
    };
    r1024 = new Texture2D(1024, 1024, TextureFormat.RGBA32, false, false) {
      wrapMode = TextureWrapMode.Clamp
    };
    r2048 = new Texture2D(2048, 2048, TextureFormat.RGBA32, false, false) {
      wrapMode = TextureWrapMode.Clamp
    };
    r4096 = new Texture2D(4096, 4096, TextureFormat.RGBA32, false, false) {
      wrapMode = TextureWrapMode.Clamp
    };
    t512 = new Texture2D(512, 512, TextureFormat.RFloat, false, true) {
      wrapMode = TextureWrapMode.Clamp
    };
    t1024 = new Texture2D(1024, 1024, TextureFormat.RFloat, false, true) {
      wrapMode = TextureWrapMode.Clamp
    };
    t2048 = new Texture2D(2048, 2048, TextureFormat.RFloat, false, true) {
      wrapMode = TextureWrapMode.Clamp
    };
    t4096 = new Texture2D(4096, 4096, TextureFormat.RFloat, false, true) {
      wrapMode = TextureWrapMode.Clamp
    };
  }
  private Texture2D GetTexture(int scale, bool isTerrain = false) {
    // Unknown sizes fall back to the 512 texture of the requested kind.
    if (isTerrain) {
      switch (scale) {
        case 512: return t512;
        case 1024: return t1024;
        case 2048: return t2048;
        case 4096: return t4096;
        default: return t512;
      }
    }
    else {
      switch (scale) {
        case 512: return r512;
        case 1024: return r1024;
        case 2048: return r2048;
        case 4096: return r4096;
        default: return r512;
      }
    }
  }
  private void Animate(int animType, float rot) {
    //rot type
    if (animType == 0) {
      SURFACE.transform.eulerAngles = new Vector3(0, rot, 0);
    }
    //move type
    if (animType == 1) {
      SURFACE.transform.position = new Vector3(0, 0.001f, rot);
    }
  }
  private void ToggleErosionStudio(bool b) {
    IsErosionStudioActive = b;
    if (b) {
      // The cursor hotspot is the centre of PrecisionCursor, and quality is forced to level 2;
      // turning the studio off restores the cursor but not the quality.
      Cursor.SetCursor(PrecisionCursor, new Vector2(PrecisionCursor.width / 2f, PrecisionCursor.height / 2f), CursorMode.Auto);
      SetQuality(2);
    }
    else {
      Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
    }
    BrushLight.SetActive(b);
  }

  private void SetBrush(string[] flat) {
    var light = BrushLight.GetComponent<Light>();
    // Unknown brush names keep the previous cookie.
    switch (flat[1]) {
      case "Standard":
        light.cookie = CkStandard;
        break;
      case "Heavy":
        light.cookie = CkHeavy;
        break;
      case "Wide":
        light.cookie = CkWide;
        break;
      case "RocksSmall":
        light.cookie = CkRocksSmall;
        break;
      case "RocksLarge":
        light.cookie = CkRocksLarge;
        break;
      case "Sedimentary":
        light.cookie = CkSedimentary;
        break;
    }
    // Spot angle is five times the size field, e.g. "4" gives 20 degrees; fields 3 to 5 are the
    // RGB color.
    light.spotAngle = 5 * float.Parse(flat[2], CultureInfo.InvariantCulture);
    light.color = new Color(float.Parse(flat[3], CultureInfo.InvariantCulture), float.Parse(flat[4], CultureInfo.InvariantCulture), float.Parse(flat[5], CultureInfo.InvariantCulture));
  }

  public void SetMouseYInvert(bool invert) {
    CAMERA.GetComponent<StrategyCam>().invertYAxis = invert;
  }

  /// <summary>
  /// useAlt is also kept here because ProcessKeyStrokes checks it for brush clicks.
  /// </summary>
  public void SetUseAlt(bool alt) {
    CAMERA.GetComponent<StrategyCam>().useAltRotate = alt;
    useAlt = alt;
  }
  public void SetMouseKey(bool right) {
    // Right button maps to 1, left to 0.
    CAMERA.GetComponent<StrategyCam>().MouseButton = (right ? 1 : 0);
  }
  private void ProcessKeyStrokes() {
    // Each key pressed this frame sends its own "1x01|<key>" message; the anyKeyDown gate skips
    // the checks on quiet frames.
    if (Input.anyKeyDown) {
      if (Input.GetKeyDown(KeyCode.F)) {
        pipe.Send("1x01|F");
      }
      if (Input.GetKeyDown(KeyCode.B)) {
        pipe.Send("1x01|B");
      }
      if (Input.GetKeyDown(KeyCode.N)) {
        pipe.Send("1x01|N");
      }
      if (Input.GetKeyDown(KeyCode.O)) {
        pipe.Send("1x01|O");
      }
      if (Input.GetKeyDown(KeyCode.S)) {
        pipe.Send("1x01|S");
      }
      if (Input.GetKeyDown(KeyCode.Delete)) {
        pipe.Send("1x01|DEL");
      }
      if (Input.GetKeyDown(KeyCode.Tab)) {
        pipe.Send("1x01|TAB");
      }
      if (Input.GetKeyDown(KeyCode.F5)) {
        pipe.Send("1x01|F5");
      }
      if (Input.GetKeyDown(KeyCode.F2)) {
        pipe.Send("1x01|F2");
      }
      if (Input.GetKeyDown(KeyCode.F3)) {
        pipe.Send("1x01|F3");
      }
      if (Input.GetKeyDown(KeyCode.F4)) {
        pipe.Send("1x01|F4");
      }
      if (Input.GetKeyDown(KeyCode.F8)) {
        pipe.Send("1x01|F8");
      }
      if (Input.GetKeyDown(KeyCode.Y)) {
        pipe.Send("1x01|Y");
      }
      if (Input.GetKeyDown(KeyCode.Z)) {
        pipe.Send("1x01|Z");
      }
      if (Input.GetKeyDown(KeyCode.Alpha1)) {
        pipe.Send("1x01|1");
      }

      if (Input.GetKeyDown(KeyCode.Alpha2)) {
        pipe.Send("1x01|2");
      }
      if (Input.GetKeyDown(KeyCode.Alpha3)) {
        pipe.Send("1x01|3");
      }
      if (Input.GetKeyDown(KeyCode.Alpha4)) {
        pipe.Send("1x01|4");
      }
      if (Input.GetKeyDown(KeyCode.Alpha5)) {
        pipe.Send("1x01|5");
      }
      if (Input.GetKeyDown(KeyCode.Alpha6)) {
        pipe.Send("1x01|6");
      }
      if (Input.GetKeyDown(KeyCode.Alpha7)) {
        pipe.Send("1x01|7");
      }
      if (Input.GetKeyDown(KeyCode.Alpha8)) {
        pipe.Send("1x01|8");
      }
      if (Input.GetKeyDown(KeyCode.Alpha9)) {
        pipe.Send("1x01|9");
      }
    }
    if (IsErosionStudioActive) {
      // Aims a ray from the mouse at the terrain collider built by MakeCollider.
      Ray ray = CAMERA.ScreenPointToRay(Input.mousePosition);

      RaycastHit hit;
      if (Terrain.activeTerrain.GetComponent<Collider>().Raycast(ray, out hit, Mathf.Infinity)) {
        Cursor.visible = false;
        // The brush light sits at height 18 above the hit point, replacing the hidden cursor.
        BrushLight.transform.position = new Vector3(hit.point.x, 18, hit.point.z);
        // When useAlt is on, a click with either Alt held is ignored so it can rotate the camera.
        if (Input.GetMouseButtonDown(0) && (!useAlt || (!Input.GetKey(KeyCode.LeftAlt) && !Input.GetKey(KeyCode.RightAlt)))) {
          // Sends the hit point's Vector3 text after "hit-", e.g. "hit-(1.0, 0.0, 2.5)".
          pipe.Send("hit-" + hit.point);
        }
      }
      else {
        Cursor.visible = true;
      }
    }
    else {
      Cursor.visible = true;
    }
  }

  private void SetProgress(float progress) {
    // A progress of exactly 0 hides the bar; any other value shows it.
    ProgressBar.SetActive(progress != 0);
    ProgressBar.GetComponent<Slider>().value = progress;
  }

  private void SetTotalProgress(float progress) {
    TotalProgressBar.SetActive(progress != 0);
    TotalProgressBar.GetComponent<Slider>().value = progress;
  }

  private static void TakeScreenshot(string path, int super = 1) {
    ScreenCapture.CaptureScreenshot(path, super);
  }


  /// <summary>
  /// Errors go to both the Unity log and the pipe with a "0x00|" prefix.
  /// </summary>
  private void Log(string text) {
    Debug.LogError(text);
    pipe.Send("0x00|" + text);
  }

  private void CloseBuffers() {
    // Each buffer is closed before being disposed; null checks cover Start having stopped early.
    if (buffer != null)
      foreach (var buff in buffer) {
        buff?.Close();
        buff?.Dispose();
      }
    if (colorBuffer != null)
      foreach (var buff in colorBuffer) {
        buff?.Close();
        buff?.Dispose();
      }
  }

  private static void CleanExit() {
    // Quitting raises Application.quitting, which runs CloseBuffers.
    Application.Quit();
  }
}
