// A plain stand-in for the Unity engine's terrain and its collider: heights are kept, and a
// ray meets the terrain's base plane within its size.
namespace UnityEngine
{
    public class Terrain : Behaviour
    {
        /// <summary>
        /// The first terrain of the scene.
        /// </summary>
        public static Terrain activeTerrain => FrameLoop.Find<Terrain>();

        public TerrainData terrainData { get; set; }

        public bool drawHeightmap { get; set; } = true;

        public void Flush()
        {
        }
    }

    public class TerrainData : Object
    {
        private float[,] heights;

        public Vector3 size { get; set; }

        /// <summary>
        /// Heights are indexed [y, x], from the corner at xBase, yBase.
        /// </summary>
        public void SetHeightsDelayLOD(int xBase, int yBase, float[,] values)
        {
            heights ??= new float[yBase + values.GetLength(0), xBase + values.GetLength(1)];
            for (int y = 0; y < values.GetLength(0); y++)
            {
                for (int x = 0; x < values.GetLength(1); x++)
                {
                    heights[yBase + y, xBase + x] = values[y, x];
                }
            }
        }

        public float[,] GetHeights(int xBase, int yBase, int width, int height)
        {
            float[,] values = new float[height, width];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    values[y, x] = heights[yBase + y, xBase + x];
                }
            }
            return values;
        }
    }

    public abstract class Collider : Component
    {
        public abstract bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance);
    }

    public class TerrainCollider : Collider
    {
        public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            Vector3 corner = transform.position;
            Vector3 size = GetComponent<Terrain>().terrainData.size;
            float distance = (corner.y - ray.origin.y) / ray.direction.y;
            Vector3 point = ray.origin + ray.direction * distance;
            hitInfo = new RaycastHit { point = point };
            return distance >= 0 && distance <= maxDistance && point.x >= corner.x && point.x <= corner.x + size.x && point.z >= corner.z && point.z <= corner.z + size.z;
        }
    }
}
