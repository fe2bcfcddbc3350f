/*
 * Singleton facade that owns the game's helper objects and forwards calls to them. These cover
 * screenshots, delayed callbacks, audio, effects, camera, geometry, and resource loading and
 * destruction. SetComponent must supply the main component before Init, because Init hands that
 * reference to each helper that takes one, and MathHandle reads the canvas from it straight away.
 * Every forwarding method except RemoveAllDelay and FixedUpdata relies on Init having run and the
 * matching helper existing.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace proHappyBlockCut
{
    public class ToolsManager
    {
        public MainMono Com;//主工具
        public PictureHandle PH;//图片头
        public DelayHandle DH;//倒计时管理
        public AudioHandle AH;//音频管理
        public EffectHandle EH;//动画管理
        public CameraHandle CaH;//镜头管理
        public MathHandle MH;//算法管理
        public platForm platform;//平台
        #region 外部方法
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // Each helper gets Com through SetCom before its own Init. DelayHandle is created
            // without it.
            PH = new PictureHandle();
            PH.SetCom(Com);
            DH = new DelayHandle();
            AH = new AudioHandle();
            AH.SetCom(Com);
            AH.Init();
            EH = new EffectHandle();
            EH.SetCom(Com);
            EH.Init();
            CaH = new CameraHandle();
            CaH.SetCom(Com);
            MH = new MathHandle();
            MH.SetCom(Com);
            MH.Init();
        }
        /// <summary>
        /// 全部移除
        /// </summary>
        public void RemoveAtAll()
        {
            // Clears the picture, delay, audio, effect and camera helpers. The helpers stay
            // allocated, so they can be used again without calling Init.
            PH.RemoveAtAll();
            DH.RemoveAtAll();
            AH.RemoveAtAll();
            EH.RemoveAtAll();
            CaH.RemoveAtAll();
        }

        /// <summary>
        /// 移除所有特效
        /// </summary>
        public void RemoveAtAllEffect()
        {
            EH.RemoveAtAll();
        }
        /// <summary>
        /// 物理帧偏移
        /// </summary>
        public void FixedUpdata()
        {
            // The check lets physics-frame calls arrive before Init without touching a missing
            // camera helper.
            if (CaH != null)
            {
                CaH.FixedUpdate();
            }
        }

        /// <summary>
        /// 保存截图
        /// </summary>
        public Texture SavePictrue(int index)
        {
            // Returns the texture as the more general Texture type. The PNG file is written as a
            // side effect.
            return PH.SavePictrue(index);
        }
        /// <summary>
        /// 保存截图
        /// </summary>
        public Texture SaveWinPictrue()
        {
            return PH.SaveWinPictrue();
        }
        /// <summary>
        /// 设置工具
        /// </summary>
        public void SetComponent(MainMono com)
        {
            Com = com; 
        }
        /// <summary>
        /// 倒计时函数
        /// </summary>
        public strDelay DelayCall(float time,Action callback)
        {
            // The returned strDelay is the handle that RemoveDelay takes to cancel this callback.
            return DH.DelayCall(time, callback);
        }
        /// <summary>
        /// 移除倒计时
        /// </summary>
        public void RemoveDelay(strDelay data)
        {
            DH.RemoveDelay(data);
        }
        /// <summary>
        /// 打开倒计时日志
        /// </summary>
        public void ShowDelayLog()
        {
            DH.ShowDelayLog();
        }
        /// <summary>
        /// 播放背景音乐
        /// </summary>
        public void PlayBgAudio(int index,bool loop=false)
        {
            // Only the index reaches the audio helper. The loop argument is not passed on.
            AH.PlayBGIndex(index);
        }
        /// <summary>
        /// 播放门音乐 bool loop 是否重复 
        /// </summary>
        public void PlayAudio(int index, bool loop=false)
        {
            AH.PlayIndex(index,loop);
        }
        /// <summary>
        /// 停止某个音乐
        /// </summary>
        public void StopAudio(int index)
        {
            AH.StopIndex(index);
        }
        /// <summary>
        /// 关闭所有音效
        /// </summary>
        public void StopAudtioAtAll()
        {
            AH.StopAtAll();
        }
        /// <summary>
        /// 转换背景音效的播放状态
        /// </summary>
        public void SwitchBgAudio(bool bo)
        {
            AH.SwitchBgAudio(bo);
        }
        /// <summary>
        /// 转换音效的播放状态
        /// </summary>
        public void SwitchAudioAtAll(bool bo)
        {
            AH.SwitchAudioAtAll(bo);
        }
        /// <summary>
        /// 播放动画 string str 动画名称 vector3 pos 位置 vector3 缩放 float lifeSeconds 存活时间
        /// </summary>
        public GameObject ShowEffect(string str, Vector3 pos, Vector3 rota, float lifeSeconds = 0, Transform parent = null)
        {
            // lifeSeconds and parent are passed straight through to EffectHandle, which decides
            // how a zero lifetime or a null parent is handled.
            return EH.ShowEffect(str, pos, rota, lifeSeconds, parent);
        }
        public GameObject ShowTextEffect(string str, Vector3 pos, Vector3 rota, float lifeSeconds = 0, Transform parent = null,string parameter="")
        {
            return EH.ShowTextEffect(str, pos, rota, lifeSeconds, parent,parameter);
        }
        /// <summary>
        /// 隐藏特效
        /// </summary>
        public void HideEffect(GameObject obj)
        {
            EH.HideEffect(obj);
        }
        /// <summary>
        /// 设置镜头位置
        /// </summary>
        public void SetCamera(Vector3 pos)
        {
            CaH.SetCameraPos(pos);
        }
        /// <summary>
        /// 强制设置镜头位置
        /// </summary>
        public void SetMandatoryCamera(Vector3 pos)
        {
            CaH.SetMandatoryCamera(pos);
        }
        /// <summary>
        /// 强制设置镜头旋转
        /// </summary>
        public void SetMandatoryCameraRota(Vector3 rota)
        {
            CaH.SetMandatoryCameraRota(rota);
        }
        /// <summary>
        /// 强制设置镜头本地位置
        /// </summary>
        public void SetMandatoryCameraLocalPos(Vector3 pos)
        {
            CaH.SetMandatoryCameraLocalPos(pos);
        }
        /// <summary>
        /// 镜头旋转到指定位置
        /// </summary>
        public void SetAnimCamera(Vector3 pos, float time, Action callback = null)
        {
            CaH.AnimSetToPos(pos, time, callback);
        }
        /// <summary>
        /// 镜头旋转到指定位置 带角度
        /// </summary>
        public void SetAnimCamera2(Vector3 pos, float time, Vector3 rota, Action callback = null)
        {
            CaH.AnimSetToPos(pos, time, rota, callback);
        }
        /// <summary>
        /// 镜头旋转到指定位置 带角度
        /// </summary>
        public void SetAnimCamera2(Vector3 pos)
        {
            CaH.AnimSetToPos2(pos);
        }
        /// <summary>
        /// 设置视野大小
        /// </summary>
        public void SetFieldOfView(float view, float time)
        {
            CaH.SetFieldOfView(view, time);
        }
        /// <summary>
        /// 获取相机位置
        /// </summary>
        public Vector3 GetCameraPos()
        {
            return CaH.GetCameraPos();
        }
        /// <summary>
        /// 移除所有倒计时
        /// </summary>
        public void RemoveAllDelay()
        {
            // Does nothing if Init has not run, unlike the other delay methods.
            if (DH != null)
            {
                DH.RemoveAtAll();
            }
        }
        /// <summary>
        /// 带位置的加载
        /// </summary>
        public GameObject ResourcesLoad(string str, Vector3 pos, Quaternion rota, Transform parent)
        {
            return __ResourcesLoad(str,pos,rota,parent);
        }
        /// <summary>
        /// 加载                        
        /// </summary>
        public GameObject ResourcesLoad(string str)
        {
            // Loads with no parent at the world origin and with no rotation.
            return __ResourcesLoad(str,Vector3.zero,Quaternion.identity,null);
        }
        /// <summary>
        /// 加载地图素材
        /// </summary>
        public Texture ResourcesLoadTexture(string str)
        {
            return __ResourcesLoadTexture(str);
        }
        /// <summary>
        /// 加载材质球
        /// </summary>
        public Material ResourcesLoadMaterial(string str)
        {
            return __ResourcesLoadMaterial(str);
        }
        /// <summary>
        /// 销毁物件
        /// </summary>
        public void DestroyObj(GameObject obj)
        {
            __DestroyObj(obj);
        }
        /// <summary>
        /// 获取图片
        /// </summary>
        public void GetPictrue(int index, RawImage raw)
        {
            // Picture reading and network image loading are done by the main component itself, not
            // by one of the helpers.
            Com.ReadPictrue(index, raw);
        }

        /// <summary>
        /// 加载网络引用2
        /// </summary>
        public void ReadNetImage2(string pathf, Vector2 size, RawImage raw)
        {
            Com.ReadNetImage2(pathf,size,raw);
        }

        /// <summary>
        /// XZ轴中计算线段的交点
        /// </summary>
        public Vector3 GetIntersectionXZ(Vector3 lineAStart, Vector3 lineAEnd, Vector3 lineBStart, Vector3 lineBEnd)
        {
            // The returned hit has Y set to 0, and Vector3.zero means the segments do not meet.
            return MH.GetIntersectionXZ(lineAStart, lineAEnd, lineBStart, lineBEnd); 
        }
        /// <summary>
        /// XY轴中计算线段的交点
        /// </summary>
        public Vector3 GetIntersectionXY(Vector3 lineAStart, Vector3 lineAEnd, Vector3 lineBStart, Vector3 lineBEnd)
        {
            return MH.GetIntersectionXY(lineAStart, lineAEnd, lineBStart, lineBEnd);
        }
        /// <summary>
        /// 根据中心点在XY轴中滞后一定角度的点
        /// </summary>
        public Vector3 RotaFormCenterXY(float angle, Vector3 v3)
        {
            return MH.RotaFormCenterXY(angle,v3);
        }
        /// <summary>
        /// 根据中心点在XZ轴中滞后一定角度的点
        /// </summary>
        public Vector3 RotaFormCenterXZ(float angle, Vector3 v3)
        {
            return MH.RotaFormCenterXZ(angle, v3);
        }
        /// <summary>
        /// 3位置变换为Panel
        /// </summary>
        public Vector3 Pos3D2Panel(Vector3 pos3d)
        {
            // The result is centred on the panel, so (0,0) is the screen centre, in the design
            // units of GetPanelReferenceResolution.
            return MH.Pos3D2Panel(pos3d);
        }
        /// <summary>
        /// 获取音效
        /// </summary>
        public AudioClip GetAudio(int index)
        {
            return AH.GetAudio(index);
        }
        /// <summary>
        /// 获取面板的设计尺寸
        /// </summary>
        public Vector2 GetPanelReferenceResolution()
        {
            // Holds a value only after Init, since MathHandle computes it there from the canvas
            // scaler and the screen size.
            return MH.PanelReferenceResolution;
        }
        /// <summary>
        /// 镜头旋转到指定位置2
        /// </summary>
        public void SetAnimCamera3(Vector3 pos)
        {
            CaH.AnimSetToPos3(pos);
        }
        #endregion
        #region 内部方法
        private GameObject __ResourcesLoad(string str, Vector3 pos, Quaternion rota, Transform parent)
        {
            // Resources.Load looks the path up under the project's Resources folders. A missing
            // asset is logged and gives null.
            UnityEngine.Object obj = Resources.Load(str);
            if (obj != null)
            {
                // The as cast gives null if the asset at that path is not a GameObject.
                return UnityEngine.Object.Instantiate(obj, pos, rota, parent) as GameObject;
            }
            else
            {
                Debug.Log("MainManager __ResourcesLoad Resources load " + str + " is null");
                return null;
            }
        }
        private Material __ResourcesLoadMaterial(string str)
        {
            UnityEngine.Object obj = Resources.Load(str);
            if (obj != null)
            {
                // Instantiating returns a copy, so changes made to the material do not affect the
                // shared asset.
                return UnityEngine.Object.Instantiate(obj) as Material;
            }
            else
            {
                Debug.Log("MainManager __ResourcesLoad Resources load " + str + " is null");
                return null;
            }
        }
        private Texture __ResourcesLoadTexture(string str)
        {
            UnityEngine.Object obj = Resources.Load(str);
            if (obj != null)
            {
                // Unlike the other loaders, the texture is returned without copying and a missing
                // asset is not logged.
                return obj as Texture;
            }
            else
            {
                return null;
            }
        }

        private void __DestroyObj(GameObject obj)
        {
            if (obj != null)
            {
                // Unity destroys the object at the end of the current frame, not immediately.
                UnityEngine.Object.Destroy(obj);
                obj = null;
            }
        }
        #endregion

        #region 单例模式
        private static ToolsManager instance;
        private ToolsManager() { }
        public static ToolsManager Instance
        {
            get
            {
                // Created lazily on first access. The private constructor means this property is
                // the only way to get an instance.
                if (instance == null)
                {
                    instance = new ToolsManager();
                }
                return instance;
            }
        }
        #endregion
    }
}
