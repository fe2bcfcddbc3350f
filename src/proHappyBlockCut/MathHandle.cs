/*
 * Provides the geometry helpers behind the tools facade: segment intersection in the XY or XZ
 * plane, rotation about the origin in either plane, and conversion of a world position to
 * coordinates on a UI panel. The XZ variants swap Y and Z, reuse the XY code, then swap back. Init
 * must run after SetCom, because it reads the canvas from Com and caches the panel's design size,
 * which Pos3D2Panel then uses.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace proHappyBlockCut
{
    public class MathHandle
    {
        private MainMono Com;
        public Vector2 PanelReferenceResolution;
        private CanvasScaler canvasScaler;
        public MathHandle()
        {
        }
        #region 外部方法

        public void Init()
        {
            __Init();
        }
        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }
        public void SetCom(MainMono com)
        {
            Com = com;
        }
        public Vector3 GetIntersectionXZ(Vector3 lineAStart, Vector3 lineAEnd, Vector3 lineBStart, Vector3 lineBEnd)
        {
            // The plane's Z takes the Y slot for the calculation. The result's zero Z is swapped
            // back into Y, so a hit comes back as (x, 0, z).
            return __SwitchYZ(__GetIntersection(__SwitchYZ(lineAStart),__SwitchYZ(lineAEnd),__SwitchYZ(lineBStart),__SwitchYZ(lineBEnd)));
        }
        public Vector3 GetIntersectionXY(Vector3 lineAStart, Vector3 lineAEnd, Vector3 lineBStart, Vector3 lineBEnd)
        {
            return __GetIntersection(lineAStart, lineAEnd, lineBStart, lineBEnd);
        }
        public Vector3 RotaFormCenterXY(float angle,Vector3 v3)
        {
            return __RotaFormCenterXY(angle,v3);
        }
        public Vector3 RotaFormCenterXZ(float angle, Vector3 v3)
        {
            return __RotaFormCenterXZ(angle, v3);
        }
        public Vector3 Pos3D2Panel(Vector3 pos3d)
        {
            return __Pos3D2Panel(pos3d);
        }

        #endregion
        #region 内部方法
        private void __Init()
        {
            // Screen size is read only here, so PanelReferenceResolution keeps the size from the
            // moment Init ran.
            canvasScaler = Com.m_tranCanvas.GetComponent<CanvasScaler>();
            // Keeps the canvas reference height and scales the width by the same factor. Example:
            // a reference height of 1920 on a 1080×2160 screen gives mul 0.889 and a panel size of
            // (960, 1920).
            float mul = canvasScaler.referenceResolution.y /(float)Screen.height;
            PanelReferenceResolution = new Vector2(mul* Screen.width, canvasScaler.referenceResolution.y);
        }
        private void __RemoveAtAll()
        {
            
        }
        private Vector3 __SwitchYZ(Vector3 v3)
        {
            return new Vector3(v3.x, v3.z, v3.y);
        }
        /// <summary>
        /// Treats both inputs as finite segments in the XY plane and ignores Z. Vector3.zero means
        /// no usable intersection. Example: A (0,0)-(2,2) and B (0,2)-(2,0) give k1 1, b1 0, k2 -1,
        /// b2 2, so x = (0-2)/(-1-1) = 1 and y = 1, and the result is (1,1,0).
        /// </summary>
        private Vector3 __GetIntersection(Vector3 lineAStart, Vector3 lineAEnd, Vector3 lineBStart, Vector3 lineBEnd)
        {
            float x1 = lineAStart.x;
            float y1 = lineAStart.y;
            float x2 = lineAEnd.x;
            float y2 = lineAEnd.y;
            float x3 = lineBStart.x;
            float y3 = lineBStart.y;
            float x4 = lineBEnd.x;
            float y4= lineBEnd.y;
            // Two vertical segments, or two horizontal ones, on the same line or on separate
            // lines, are reported as no intersection.
            if (x1 == x2 && x3 == x4 && x1 == x3)
            {
                return Vector3.zero;
            }
            if (y1 == y2 && y3 == y4 && y1 == y3)
            {
                return Vector3.zero;
            }
            if (x1 == x2 && x3 == x4)
            {
                return Vector3.zero;
            }
            if (y1 == y2 && y3 == y4)
            {
                return Vector3.zero;
            }
            float x;
            float y;
            // A vertical segment has no slope, so its constant x is put into the other line's
            // equation rather than solving y = kx + b for both lines.
            if (x1 == x2)
            {
                float k2 = (y4 - y3) / (x4 - x3);
                float b2 = -k2 * x3 + y3;
                x = x1;
                y = b2 + k2 * x1;
            }
            else if (x3 == x4)
            {
                float k1 = (y2 - y1) / (x2 - x1);
                float b1 = -k1 * x1 + y1;
                x = x3;
                y = b1 + k1 * x3;
            }
            else
            {
                float k1 = (y2 - y1) / (x2 - x1);
                float b1 = -k1 * x1 + y1;
                float k2 = (y4 - y3) / (x4 - x3);
                float b2 = -k2 * x3 + y3;
                x = (b1 - b2) / (k2 - k1);
                y = b2 + k2 * x;
            }
            // The point found lies on both infinite lines. It counts only if it also falls within
            // both segments' extents.
            if (IsInsideLine(lineAStart, lineAEnd, x, y) && IsInsideLine(lineBStart, lineBEnd, x, y))
            {
                return new Vector3(x,y,0);
            }
            return Vector3.zero;
        }
        private bool IsInsideLine(Vector3 start, Vector3 end, float x, float y)
        {
            // Both ranges are inclusive and accept either end order. This means a point exactly at
            // an endpoint counts, and a check against the bounding box is enough because the point
            // is already on the line.
            return ((x >= start.x && x <= end.x) || (x >= end.x && x <= start.x)) &&
                   ((y >= start.y && y <= end.y) || (y >= end.y && y <= start.y));
        }

        /// <summary>
        /// Rotates counterclockwise about the origin by angle degrees. Example: 90° turns (1,0)
        /// into about (0,1).
        /// </summary>
        private Vector3 __RotaFormCenter(float angle, Vector2 v2)
        {
            float newangle = angle * Mathf.Deg2Rad;
            float retx = Mathf.Cos(newangle) * v2.x - Mathf.Sin(newangle) * v2.y;
            float rety = Mathf.Cos(newangle) * v2.y + Mathf.Sin(newangle) * v2.x;
            return new Vector2(retx,rety);
        }
        private Vector3 __RotaFormCenterXY(float angle, Vector3 v3)
        {
            Vector2 result = __RotaFormCenter(angle, new Vector2(v3.x,v3.y));
            return new Vector3(result.x, result.y, v3.z);
        }
        private Vector3 __RotaFormCenterXZ(float angle, Vector3 v3)
        {
            Vector2 result = __RotaFormCenter(angle, new Vector2(v3.x, v3.z));
            return new Vector3(result.x, v3.y, result.y);
        }

        private Vector2 __Pos3D2Panel(Vector3 pos3d)
        {
            // Viewport coordinates run from 0 to 1 across the camera. Subtracting 0.5 moves the
            // origin to the screen centre, so (1,1) maps to half the panel width and height, and
            // depth is dropped.
            Vector3 tempresult=Camera.main.WorldToViewportPoint(pos3d);
            return new Vector3((tempresult.x - 0.5f) * PanelReferenceResolution.x, (tempresult.y - 0.5f) * PanelReferenceResolution.y, 0);
        }
        #endregion

    }
}
