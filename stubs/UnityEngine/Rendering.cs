// A plain stand-in for the Unity engine's cameras, lights, materials, meshes and resources:
// only the members that Viewport2 calls. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        SolidColor,
        Nothing
    }

    public class Camera : Behaviour
    {
        private const double FieldOfView = 60;

        public CameraClearFlags clearFlags { get; set; }

        public Color backgroundColor { get; set; }

        /// <summary>
        /// A ray from the camera's position through a screen point, for a plain perspective
        /// turned by the camera's Euler angles (Z, then X, then Y, in degrees).
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            double scale = Math.Tan(FieldOfView * Math.PI / 360);
            double x = (2.0 * position.x / Screen.width - 1) * scale * Screen.width / Screen.height;
            double y = (2.0 * position.y / Screen.height - 1) * scale;
            double z = 1;
            Vector3 angles = transform.eulerAngles;
            double roll = angles.z * Math.PI / 180, pitch = angles.x * Math.PI / 180, yaw = angles.y * Math.PI / 180;
            (x, y) = (x * Math.Cos(roll) - y * Math.Sin(roll), x * Math.Sin(roll) + y * Math.Cos(roll));
            (y, z) = (y * Math.Cos(pitch) - z * Math.Sin(pitch), y * Math.Sin(pitch) + z * Math.Cos(pitch));
            (x, z) = (x * Math.Cos(yaw) + z * Math.Sin(yaw), z * Math.Cos(yaw) - x * Math.Sin(yaw));
            return new Ray(transform.position, new Vector3((float)x, (float)y, (float)z));
        }
    }

    public class Light : Behaviour
    {
        public Texture2D cookie { get; set; }

        public float spotAngle { get; set; }

        public Color color { get; set; }
    }

    public class Renderer : Component
    {
        public Material[] materials { get; set; }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return floats.GetValueOrDefault(name);
        }

        public void SetTexture(string name, Texture2D value)
        {
            textures[name] = value;
        }

        public Texture2D GetTexture(string name)
        {
            return textures.GetValueOrDefault(name);
        }
    }

    public class Mesh : Object
    {
    }

    /// <summary>
    /// Nothing is drawn, so mesh is the shared mesh itself, not a copy of it.
    /// </summary>
    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }

        public Mesh sharedMesh => mesh;
    }

    /// <summary>
    /// Assets live under Assets/Resources beside the program, as the build copies them there.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object, new()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", Path.GetDirectoryName(path));
            bool found = Directory.Exists(folder) && Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Length > 0;
            return found ? new T { name = path } : null;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
        }
    }
}
