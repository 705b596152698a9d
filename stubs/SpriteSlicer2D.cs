// Small working replacement for the SpriteSlicer2D plugin, written from the game's calls: it cuts a
// sprite's bounds along a line into two new objects, one on each side.
using System.Collections.Generic;
using UnityEngine;

public class SpriteSlicer2DSliceInfo
{
    public GameObject SlicedObject;
    public List<GameObject> ChildObjects = new List<GameObject>();
}

public static class SpriteSlicer2D
{
    /// <summary>
    /// Where the line through start and end crosses the sprite's bounds, adds one slice to the list:
    /// the part left of the line, then the right, each centred on its part beside the original,
    /// which is destroyed or deactivated. A line that misses adds nothing.
    /// </summary>
    public static void SliceSprite(Vector3 start, Vector3 end, GameObject sprite, bool destroySprite, ref List<SpriteSlicer2DSliceInfo> slicedSpriteInfo)
    {
        SpriteRenderer renderer = sprite.GetComponent<SpriteRenderer>();
        Vector3 centre = sprite.transform.position, scale = sprite.transform.localScale;
        float w = renderer.sprite.size.x * scale.x / 2, h = renderer.sprite.size.y * scale.y / 2;
        Vector3[] corners =
        {
            new Vector3(centre.x - w, centre.y - h), new Vector3(centre.x + w, centre.y - h),
            new Vector3(centre.x + w, centre.y + h), new Vector3(centre.x - w, centre.y + h),
        };
        List<Vector3> left = new List<Vector3>(), right = new List<Vector3>();
        for (int i = 0; i < corners.Length; i++)
        {
            Vector3 a = corners[i], b = corners[(i + 1) % corners.Length];
            float sideA = Side(start, end, a), sideB = Side(start, end, b);
            if (sideA >= 0) left.Add(a);
            if (sideA <= 0) right.Add(a);
            if (sideA * sideB < 0)
            {
                Vector3 crossing = a + (b - a) * (sideA / (sideA - sideB));
                left.Add(crossing);
                right.Add(crossing);
            }
        }
        if (left.Count < 3 || right.Count < 3)
        {
            return;
        }
        SpriteSlicer2DSliceInfo info = new SpriteSlicer2DSliceInfo { SlicedObject = sprite };
        foreach (List<Vector3> part in new[] { left, right })
        {
            GameObject piece = new GameObject(sprite.name + (part == left ? " left" : " right"));
            piece.transform.parent = sprite.transform.parent;
            piece.transform.position = new Vector3(0, 0, centre.z) + Centroid(part);
            piece.AddComponent<SpriteRenderer>().sprite = renderer.sprite;
            info.ChildObjects.Add(piece);
        }
        slicedSpriteInfo.Add(info);
        if (destroySprite)
        {
            Object.Destroy(sprite);
        }
        else
        {
            sprite.SetActive(false);
        }
    }

    /// <summary>Positive left of the line from a to b, negative right of it.</summary>
    static float Side(Vector3 a, Vector3 b, Vector3 p)
    {
        return (b.x - a.x) * (p.y - a.y) - (b.y - a.y) * (p.x - a.x);
    }

    /// <summary>The centre of area of a convex polygon.</summary>
    static Vector3 Centroid(List<Vector3> polygon)
    {
        float area = 0, x = 0, y = 0;
        for (int i = 0; i < polygon.Count; i++)
        {
            Vector3 a = polygon[i], b = polygon[(i + 1) % polygon.Count];
            float cross = a.x * b.y - b.x * a.y;
            area += cross;
            x += (a.x + b.x) * cross;
            y += (a.y + b.y) * cross;
        }
        return new Vector3(x / (3 * area), y / (3 * area));
    }
}
