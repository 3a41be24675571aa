/*
 * Static helpers for street scenes: spawning a particle under a parent, random points along lines
 * and edge colliders, a raised three-point path, array copying and shuffling, and closest-point
 * queries against 2D colliders. The closest-point search is layered. The collider methods convert
 * local vertices to world space and pass them to ClosestPointToPolygon. That method scans each
 * segment through PointToSegDist and keeps the nearest projected point. Colliders, points and
 * parents must be non-null.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class StreetUtils
    {
        public static ParticleSystem InstantiateParticle(ParticleSystem particlePrefab, Transform parent)
        {
            // The clone is made from the prefab's GameObject, so its ParticleSystem is fetched
            // back off the copy.
            GameObject instantiateParticleObj = GameObject.Instantiate<GameObject>(particlePrefab.gameObject);
            ParticleSystem instantiateParticle = instantiateParticleObj.GetComponent<ParticleSystem>();
            instantiateParticle.transform.parent = parent;
            instantiateParticle.transform.localPosition = UnityEngine.Vector3.zero;
            instantiateParticle.transform.localEulerAngles = UnityEngine.Vector3.zero;
            return instantiateParticle;
        }

        /// <summary>
        /// Picks a random fraction along the segment and interpolates both x and y from it, so
        /// vertical segments are handled as well.
        /// </summary>
        public static Vector2 GetRandomPointFromLine(Vector2 start, Vector2 end)
        {
            // Both axes share the same fraction t; with start (0,0), end (0,10) and t = 0.3, the
            // result is (0,3).
            float t = UnityEngine.Random.Range(0f, 1f);
            float randomNum = start.x + (end.x - start.x) * t;
            float randomNumH = start.y + (end.y - start.y) * t;
            return new Vector2(randomNum, randomNumH);
        }


        public static UnityEngine.Vector2 GetRandomPointFromEdgeCollider2d(EdgeCollider2D edgeCollider2D)
        {
            Vector2[] edgePoints = edgeCollider2D.points;
            // The integer Random.Range excludes its upper bound, so the index runs from 0 to
            // Length-2 and randomNum + 1 stays in range; at least two points are needed.
            int randomNum = Random.Range(0, edgePoints.Length - 1);
            Vector2 randomPoint = GetRandomPointFromLine(edgePoints[randomNum], edgePoints[randomNum + 1]);
            // The point on the segment is pushed by a random offset within edgeRadius, then moved
            // from collider-local space to world space.
            return edgeCollider2D.transform.TransformPoint(randomPoint + Random.insideUnitCircle * edgeCollider2D.edgeRadius);
        }




        /// <summary>
        /// 从起点位置到终点位置获取由顶点夹角向上middleHeight高度的曲线
        /// </summary>
        public static Vector3[] Get3PointPathFrom2Point(Vector3 start, Vector3 end, float middleHeight)
        {
            // The middle point sits halfway in x and y and is lifted by middleHeight, with z
            // forced to 0; start (0,0), end (4,2) and height 3 give (2,4,0).
            var middleY = middleHeight + start.y + (end.y - start.y) / 2;
            var middleX = start.x + (end.x - start.x) / 2;
            Vector3 middle = new Vector3(middleX, middleY, 0);
            return new Vector3[] { start, middle, end };
        }

        public static T[] SubArray<T>(T[] data, int index, int length)
        {
            T[] result = new T[length];
            System.Array.Copy(data, index, result, 0, length);
            return result;
        }

        public static void RandomArray<T>(T[] array)
        {
            for (int i = 0; i < array.Length; ++i)
            {
                var temp = array[i];
                // Fisher–Yates shuffle: slot i swaps with a random slot from i to the end, and the
                // upper bound of Random.Range is exclusive.
                var randomIndex = UnityEngine.Random.Range(i, array.Length);
                array[i] = array[randomIndex];
                array[randomIndex] = temp;
            }
        }
        //寻找点到多边形边缘的最近点**********************************************************
        public static Vector2 FindClosestToPolygonCollider2d(PolygonCollider2D poly, Vector2 point)
        {
            // Each path of the polygon collider is tested separately, and the nearest result
            // across paths wins.
            int length = poly.pathCount;
            Vector2 closestPoint = Vector2.zero;
            float distance = float.MaxValue;
            for (int k = 0; k < length; k++)
            {
                Vector2[] vertices = poly.GetPath(k);
                Vector2[] verTransform = new Vector2[vertices.Length];
                for (int i = 0; i < verTransform.Length; i++)
                {
                    verTransform[i] = poly.transform.TransformPoint(vertices[i]);
                }
                if (k == 0)		// 如果是第一个path的话，那么需要用Vector2.Distance()来初始化。
                {
                    closestPoint = ClosestPointToPolygon(verTransform, point);
                    // With one path there is nothing to compare against, so its closest point is
                    // returned without measuring distance.
                    if (length > 1)		// 只有一个path 不需要计算distance
                        distance = Vector2.Distance(closestPoint, point);
                }
                else
                {
                    Vector2 closestPointTemp = ClosestPointToPolygon(verTransform, point);
                    float distanceTemp = Vector2.Distance(closestPointTemp, point);
                    if (distanceTemp < distance)
                    {
                        closestPoint = closestPointTemp;
                        distance = distanceTemp;
                    }
                }
            }
            return closestPoint;
        }

        //寻找点到外围的最近点
        public static Vector2 FindClosestToEdgeCollider2d(EdgeCollider2D edge, Vector2 point)
        {
            // The edge points are moved into world space so they match the world-space query
            // point.
            Vector2[] verTransform = new Vector2[edge.points.Length];
            for (int i = 0; i < verTransform.Length; i++)
            {
                verTransform[i] = edge.transform.TransformPoint(edge.points[i]);
            }
            // isEdge stops the scan before the closing segment, because an edge collider is an
            // open chain.
            return ClosestPointToPolygon(verTransform, point, true);
        }

        /// <summary>
        /// Walks consecutive vertex pairs as segments. Unless isEdge is set, it adds a closing
        /// segment from the last vertex back to the first, and keeps the projection with the
        /// smallest squared distance. An empty array returns Vector2.zero.
        /// </summary>
        public static Vector2 ClosestPointToPolygon(Vector2[] polygonPoints, Vector2 point, bool isEdge = false)
        {
            Vector2 closestPoint = Vector2.zero;
            float distance = float.MaxValue;

            for (int i = 0; i < polygonPoints.Length; i++)
            {
                Vector2 A = polygonPoints[i];
                Vector2 B;
                if (i == polygonPoints.Length - 1)
                {
                    if (isEdge)
                    {
                        break;
                    }
                    B = polygonPoints[0];
                }
                else
                {
                    B = polygonPoints[i + 1];
                }
                Vector2 directedPoint = PointToSegDist(point, A, B);
                // Squared distances order points the same way as true distances, so no square root
                // is taken.
                float distanceTemp = (directedPoint - point).sqrMagnitude;
                if (distanceTemp < distance)
                {
                    distance = distanceTemp;
                    closestPoint = directedPoint;
                }
            }
            return closestPoint;
        }

        public static Vector2 PointToSegDist(Vector2 point, Vector2 point1, Vector2 point2)
        {
            // cross is the dot product of segment AB with A-to-point; zero or less means the point
            // projects at or before A, so A is returned.
            float cross = (point2.x - point1.x) * (point.x - point1.x) + (point2.y - point1.y) * (point.y - point1.y);
            if (cross <= 0)
                return (point1);

            float d2 = (point2.x - point1.x) * (point2.x - point1.x) + (point2.y - point1.y) * (point2.y - point1.y);
            // d2 is the squared segment length; a dot product at or beyond it means the projection
            // lies past B.
            if (cross >= d2)
                return (point2);

            // r is the fraction along AB; with A (0,0), B (4,0) and point (1,3), cross = 4, d2 =
            // 16 and r = 0.25, giving (1,0).
            float r = cross / d2;
            float px = point1.x + (point2.x - point1.x) * r;
            float py = point1.y + (point2.y - point1.y) * r;
            return new Vector2(px, py);
        }

    }
}
