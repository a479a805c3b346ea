/*
 * Tests the viewport end to end through Host, which builds a scene connected over loopback, fills
 * the shared height and colour arrays and sends command lines. Host.Do follows each command with a
 * 0x01 handshake and runs frames until 0x02 returns. So every effect is in place when Do returns,
 * and an empty list means the viewport sent no reply.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Viewport2.Assets.Scripts;
using Xunit;

namespace Viewport2.Tests
{
    /// <summary>
    /// Each test plays the host of a fresh viewport scene. They share a port and the engine
    /// stand-in's static state, so they run one at a time, in this one class.
    /// </summary>
    public class CommsTests
    {
        [Fact]
        public void HandshakeIsAnswered()
        {
            using Host host = new Host();
            host.Send("0x01");
            Assert.Equal("0x02", host.Receive());

            // A viewport that finds no host listening quits at the end of its first frame.
            host.StopListening();
            ViewportScene.Build();
            Assert.False(FrameLoop.Frame());
        }

        [Fact]
        public void HeightfieldReachesTheDisplacementTextureOfTheSizeAsked()
        {
            using Host host = new Host();
            for (int i = 0; i < 512 * 512; i++)
            {
                host.Heights[0][i] = i;
            }
            Assert.Empty(host.Do("0x03|512"));
            Texture2D texture = host.Materials[0].GetTexture("_DisplacementTex");
            Assert.Same(texture, host.Materials[1].GetTexture("_DisplacementTex"));
            // Each height equals its index, so texel (x 5, y 7) holding 7 × 512 + 5 = 3589 shows a
            // row-major copy.
            Assert.Equal(7 * 512 + 5, texture.GetPixel(5, 7).r);
            Assert.Equal(texture.GetPixel(1, 7).r, texture.GetPixel(0, 7).r);
            Assert.Equal(texture.GetPixel(5, 1).r, texture.GetPixel(5, 0).r);

            // The 1024 heightfield comes from the second heights array, where index 3 × 1024 + 2
            // lands on texel (2, 3).
            host.Heights[1][3 * 1024 + 2] = 9;
            host.Do("0x06|1024");
            host.Do("0x03|1024");
            texture = host.Materials[1].GetTexture("_DisplacementTex");
            Assert.Equal(1024, texture.width);
            Assert.Equal(9, texture.GetPixel(2, 3).r);

            // Every other heights array that Host creates holds a single float, so a 2048 request
            // cannot be served, and the viewport answers with one line starting "0x00|ex|2048|"
            // instead of nothing.
            Assert.StartsWith("0x00|ex|2048|", Assert.Single(host.Do("0x03|2048")));
        }

        [Fact]
        public void ColorReachesTheAlbedoClampedToOne()
        {
            using Host host = new Host();
            int pixel = 3 * 512 + 2;
            host.Colors[0][pixel * 3] = 0.5f;
            host.Colors[0][pixel * 3 + 1] = 2;
            host.Colors[0][pixel * 3 + 2] = 0.25f;
            Assert.Empty(host.Do("0x04|512"));
            Color32 color = host.Materials[0].GetTexture("_Albedo").GetRawTextureData<Color32>()[pixel];
            // The colour is clamped above 1, scaled by 255 and truncated: 0.5 → 127.5 → 127, 2 → 1
            // → 255, 0.25 → 63.75 → 63. Alpha is 255.
            Assert.Equal(new Color32(127, 255, 63, 255), color);
        }

        [Fact]
        public void TerrainHeightSetsDisplacementAndTheTerrainSizeInErosionStudio()
        {
            using Host host = new Host();
            host.Do("0x20|0.5");
            Assert.Equal(1, host.Materials[0].GetFloat("_Displacement"));
            Assert.Equal(1, host.Materials[1].GetFloat("_Displacement"));
            Assert.Equal(new Vector3(20, 20, 20), Terrain.activeTerrain.terrainData.size);

            host.Do("0x14|1");
            host.Do("0x20|2");
            // Only after 0x14|1 does the height scale the terrain's Y size, here 20 × 2 = 40; the
            // earlier 0.5 gave a displacement of 1 and left the size alone.
            Assert.Equal(new Vector3(20, 40, 20), Terrain.activeTerrain.terrainData.size);
        }

        [Fact]
        public void ColliderLaysTheHeightsOnTheTerrainGrid()
        {
            using Host host = new Host();
            for (int i = 0; i < 512 * 512; i++)
            {
                host.Heights[0][i] = i;
            }
            host.Do("0x23");
            float[,] grid = Terrain.activeTerrain.terrainData.GetHeights(0, 0, 513, 513);
            // The grid is 513 × 513. Height (x 7, y 5), with value 2567, lands in row 512 − 5 =
            // 507 and column 8: rows are flipped, columns shift by one, values are unscaled, and
            // row 0 and column 0 copy their neighbours.
            Assert.Equal(5 * 512 + 7, grid[512 - 5, 7 + 1]);
            Assert.Equal(grid[1, 7], grid[0, 7]);
            Assert.Equal(grid[9, 1], grid[9, 0]);
            Assert.False(Terrain.activeTerrain.drawHeightmap);
        }

        [Fact]
        public void SkyDecorationsWaterAndSunFollowTheirCommands()
        {
            using Host host = new Host();
            Comms comms = host.Comms;
            // 0x22|1 shows both extra cameras and stops the main camera clearing; 0 hides them and
            // clears to a solid colour.
            host.Do("0x22|1");
            Assert.True(comms.SKYCAM.gameObject.activeSelf && comms.POSTCAM.gameObject.activeSelf);
            Assert.Equal(CameraClearFlags.Nothing, comms.CAMERA.clearFlags);
            host.Do("0x22|0");
            Assert.False(comms.SKYCAM.gameObject.activeSelf || comms.POSTCAM.gameObject.activeSelf);
            Assert.Equal(CameraClearFlags.SolidColor, comms.CAMERA.clearFlags);

            host.Do("3x01|0.25|0.5|0.75");
            Assert.Equal(new Color(0.25f, 0.5f, 0.75f), comms.CAMERA.backgroundColor);

            // The first field picks the decoration (0 the grid, 1 the compass) and the second sets
            // its visibility.
            host.Do("2x03|0|0");
            Assert.False(comms.DecoGrid.activeSelf);
            Assert.True(comms.DecoCompass.activeSelf);
            host.Do("2x03|1|0");
            Assert.False(comms.DecoCompass.activeSelf);

            host.Do("0x08|0");
            Assert.False(comms.Water.activeSelf);
            host.Do("0x17|3");
            Assert.Equal(new Vector3(1, 3, 1), comms.Water.transform.localScale);

            host.Do("0x18|30|120");
            Assert.Equal(new Vector3(30, 120, 0), comms.Sunlight.transform.localEulerAngles);
        }

        [Fact]
        public void CameraIsSetReadBackAndTurnedByTheMouseUnderTheHostsSettings()
        {
            using Host host = new Host();
            StrategyCam strategyCam = host.Comms.CAMERA.GetComponent<StrategyCam>();
            // Setting the pose from the host turns StrategyCam off; 2x02 reads the position and
            // angles back in the same order.
            host.Do("2x01|1|2|3|10|20|30");
            Assert.False(strategyCam.enabled);
            Assert.Equal("2x02|1|2|3|10|20|30", Assert.Single(host.Do("2x02")));

            // Together these two commands turn StrategyCam on with Y inversion, the Alt
            // requirement and mouse button 1.
            host.Do("0x12|1");
            host.Do("0x30|1|1|1");
            Assert.True(strategyCam.enabled && strategyCam.invertYAxis && strategyCam.useAltRotate);
            Assert.Equal(1, strategyCam.MouseButton);

            Input.mousePosition = new Vector3(100, 100, 0);
            FrameLoop.Frame();
            Input.mousePosition = new Vector3(110, 120, 0);
            Input.PressMouseButton(1);
            FrameLoop.Frame();
            Assert.Equal(new Vector3(10, 20, 30), host.Comms.CAMERA.transform.eulerAngles);

            Input.mousePosition = new Vector3(120, 140, 0);
            Input.PressMouseButton(1);
            Input.PressKey(KeyCode.LeftAlt);
            FrameLoop.Frame();
            Vector3 angles = host.Comms.CAMERA.transform.eulerAngles;
            // Button 1 without Alt did not turn the camera, but the last position still moved to
            // (110, 120). From there to (120, 140) is 10 and 20 pixels, which at 0.2° per pixel
            // gives 2° of turn and 4° of tilt, added to X because Y is inverted: 14 and 22.
            Assert.Equal(14, angles.x, 3);
            Assert.Equal(22, angles.y, 3);
        }

        [Fact]
        public void OptimizationLoadsEachLevelsMeshAndQualitySetsTheFrameRate()
        {
            using Host host = new Host();
            MeshFilter meshFilter = host.Comms.SURFACE.GetComponent<MeshFilter>();
            // The meshes go Constant → LOD1 → Constant → LOD2, so each assertion sees a different
            // mesh from the one before.
            foreach ((string level, string mesh) in new[] { ("1", "Meshes/Constant_LOD1"), ("2", "Meshes/Constant"), ("0", "Meshes/Constant_LOD2") })
            {
                host.Do("0x24|" + level);
                Assert.Equal(mesh, meshFilter.mesh.name);
            }

            host.Do("0x25|0");
            // Quality level 0 also sets the target frame rate to 20, which FrameLoop.Run uses to
            // pace frames.
            Assert.Equal(0, QualitySettings.GetQualityLevel());
            Assert.Equal(20, Application.targetFrameRate);
        }

        [Fact]
        public void ProgressBarsShowOnlyWhenNotZero()
        {
            using Host host = new Host();
            host.Do("0x26|0.5");
            Assert.True(host.Comms.ProgressBar.activeSelf);
            Assert.Equal(0.5f, host.Comms.ProgressBar.GetComponent<Slider>().value);
            host.Do("0x26|0");
            Assert.False(host.Comms.ProgressBar.activeSelf);
            host.Do("0x27|0.25");
            Assert.True(host.Comms.TotalProgressBar.activeSelf);
            Assert.Equal(0.25f, host.Comms.TotalProgressBar.GetComponent<Slider>().value);
        }

        [Fact]
        public void BrushSetsTheLightAndErosionStudioSendsTheTerrainPointClicked()
        {
            using Host host = new Host();
            Light light = host.Comms.BrushLight.GetComponent<Light>();
            // Brush "Heavy" takes CkHeavy as the light's cookie, a size of 3 gives a 15° spot
            // angle, and the last three fields are the colour.
            host.Do("0x29|Heavy|3|0.25|0.5|0.75");
            Assert.Same(host.Comms.CkHeavy, light.cookie);
            Assert.Equal(15, light.spotAngle);
            Assert.Equal(new Color(0.25f, 0.5f, 0.75f), light.color);

            // Straight down onto the terrain's centre.
            host.Do("2x01|0|30|0|90|0|0");
            host.Do("0x14|1");
            Assert.True(host.Comms.BrushLight.activeSelf);
            // On the 1280 × 720 screen this clicks the left edge at mid height; nothing reaches
            // the host, as the empty reply list shows.
            Input.mousePosition = new Vector3(0, Screen.height / 2f, 0);
            Input.PressMouseButton(0);
            FrameLoop.Frame();
            Assert.Empty(host.Do("0x26|0"));

            Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            Input.PressMouseButton(0);
            FrameLoop.Frame();
            Vector3 brush = host.Comms.BrushLight.transform.position;
            Assert.Equal(0, brush.x, 3);
            // The light sits at y 18 over the point hit, while the line sent to the host carries
            // that point with y set to 0.
            Assert.Equal(18, brush.y);
            Assert.Equal(0, brush.z, 3);
            Assert.Equal("hit-" + new Vector3(brush.x, 0, brush.z), host.Receive());
        }

        [Fact]
        public void AnimateSpinsAndMovesTheSurface()
        {
            using Host host = new Host();
            host.Do("3x02|0|45");
            Assert.Equal(new Vector3(0, 45, 0), host.Comms.SURFACE.transform.eulerAngles);
            host.Do("3x02|1|2.5");
            Assert.Equal(new Vector3(0, 0.001f, 2.5f), host.Comms.SURFACE.transform.position);
        }

        [Fact]
        public void ScreenshotWritesAPngOfTheScreenTimesTheFactor()
        {
            using Host host = new Host();
            string path = Path.Combine(Path.GetTempPath(), "viewport-screenshot.png");
            File.Delete(path);
            host.Do("1x02|" + path + "|2");
            byte[] png = File.ReadAllBytes(path);
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png[..4]);
            // Width and height are the big-endian integers at bytes 16 to 23, in the IHDR chunk
            // after the 8-byte signature: 1280 × 2 = 2560 and 720 × 2 = 1440.
            Assert.Equal(Screen.width * 2, png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19]);
            Assert.Equal(Screen.height * 2, png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23]);
        }

        [Fact]
        public void PressedKeyGoesToTheHost()
        {
            using Host host = new Host();
            Input.PressKey(KeyCode.Delete);
            FrameLoop.Frame();
            Assert.Equal("1x01|DEL", host.Receive());
        }

        [Fact]
        public void ExitEndsTheLoopAndClosesTheSharedArrays()
        {
            using Host host = new Host();
            host.Send("0x05");
            // 0x05 makes the viewport quit, so Run returns; the wait bounds the test at 10
            // seconds.
            Assert.True(Task.Run(FrameLoop.Run).Wait(TimeSpan.FromSeconds(10)));
            // Do still gets answers because it runs frames itself, but the shared arrays are
            // closed, so even the 512 read reports an error.
            Assert.StartsWith("0x00|ex|512|", host.Do("0x03|512")[0]);
        }
    }
}
