/*
 * Recreates the viewport's scene in code. Build clears the previous scene, then adds the
 * main-thread dispatcher, the drawn surface, the camera, the hidden brush light and the terrain.
 * It hands all of these, with further objects and textures, to one Comms component and returns it.
 * Host builds a scene this way and runs one frame before it accepts the viewport's connection.
 */
using UnityEngine;
using UnityEngine.UI;
using Viewport2.Assets.Scripts;

namespace Player
{
    /// <summary>
    /// Builds what the viewport's scene holds, in place of the engine loading it.
    /// </summary>
    public static class ViewportScene
    {
        public static Comms Build()
        {
            // This must come first: it empties the frame loop's component lists and resets the
            // quit flag and input, so nothing from an earlier Build keeps updating or quits the
            // new scene.
            FrameLoop.NewScene();
            new GameObject("UnityMainThreadDispatcher").AddComponent<UnityMainThreadDispatcher>();

            GameObject surface = new GameObject("SURFACE");
            // There are two materials because the height and colour commands set their textures on
            // both, as the tests check through Materials[0] and Materials[1].
            surface.AddComponent<Renderer>().materials = new[] { new Material(), new Material() };
            surface.AddComponent<MeshFilter>().mesh = Resources.Load<Mesh>("Meshes/Constant");

            Camera camera = new GameObject("CAMERA").AddComponent<Camera>();
            camera.gameObject.AddComponent<StrategyCam>();
            // From (0, 30, -30), pitched 45° down, the view axis meets y = 0 at the origin, which
            // is the terrain's centre.
            camera.transform.position = new Vector3(0, 30, -30);
            camera.transform.eulerAngles = new Vector3(45, 0, 0);

            GameObject brushLight = new GameObject("BrushLight");
            brushLight.AddComponent<Light>();
            brushLight.SetActive(false);

            GameObject terrain = new GameObject("Terrain");
            // The offset is half the 20-unit size, so the terrain spans -10 to 10 in X and Z,
            // centred on the origin.
            terrain.transform.position = new Vector3(-10, 0, -10);
            terrain.AddComponent<Terrain>().terrainData = new TerrainData { size = new Vector3(20, 20, 20) };
            terrain.AddComponent<TerrainCollider>();

            Comms comms = new GameObject("Comms").AddComponent<Comms>();
            comms.SURFACE = surface;
            comms.CAMERA = camera;
            comms.SKYCAM = new GameObject("SKYCAM").AddComponent<Camera>();
            comms.POSTCAM = new GameObject("POSTCAM").AddComponent<Camera>();
            comms.DecoGrid = new GameObject("DecoGrid");
            comms.DecoCompass = new GameObject("DecoCompass");
            comms.BrushLight = brushLight;
            comms.Sunlight = new GameObject("Sunlight");
            comms.Water = new GameObject("Water");
            comms.ProgressBar = WithSlider("ProgressBar");
            comms.TotalProgressBar = WithSlider("TotalProgressBar");
            comms.BusyCursor = Blank();
            comms.CkHeavy = Blank();
            comms.CkRocksLarge = Blank();
            comms.CkRocksSmall = Blank();
            comms.CkSedimentary = Blank();
            comms.CkStandard = Blank();
            comms.CkWide = Blank();
            comms.PrecisionCursor = Blank();
            return comms;
        }

        private static GameObject WithSlider(string name)
        {
            GameObject gameObject = new GameObject(name);
            gameObject.AddComponent<Slider>();
            return gameObject;
        }

        /// <summary>
        /// The cursors' and brush cookies' art is missing: a blank placeholder stands in.
        /// </summary>
        private static Texture2D Blank()
        {
            return new Texture2D(32, 32, TextureFormat.RGBA32, false, false);
        }
    }
}
