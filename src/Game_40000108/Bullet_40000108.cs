/*
 * Moves a pooled bullet each frame. Without a target it flies straight and bounces off the screen
 * edges; with a live, hittable fish to follow it homes on that fish. InitData must run after each
 * spawn and before the first Update, because Update and DestroyBullet read the player group,
 * cannon point and target it stores. On the first qualifying fish contact, OnTriggerEnter marks
 * the hit and calls DestroyBullet. DestroyBullet shows a net, removes the bullet from its player
 * group's dictionary and returns both objects to their pools. A hit message is sent only for the
 * local player's own bullets or for a matching robot bullet.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Game_Fish;

namespace Game_40000108
{
    /// <summary>
    /// 子弹类（旋转）2014.3.3修改
    /// </summary>
    public class Bullet_40000108 : MonoBehaviour
    {
        //移动速度
        private float BulletSpeed = 2.0f;
        //移动方向
        private Vector3 MoveDirection;
        //是否是双联炮
        private bool IsTwoBullet;
        //威力标志
        private byte PowerFlag;
        //自身Transform
        private Transform MyTransform;
        //是否是自己的子弹
        private bool IsMyBullet;
        //子弹ID
        private UInt16 BulletID;
        //PlayerControl
        private UIPlayerGroup_40000108 PlayerGroup;
        //辅助反射计时
        private float TempTime;
        //追踪的鱼
        private Fish_40000108 FollowTargetFish;
        //最大存在时间（自毁时间）
        private float MaxDestroyTime;
        private bool ControlValue;
        //炮台子弹发射初始位置
        private Transform BeginPos;
        //是否命中
        private bool HasHit;
        //是否能移动
        private bool IsCanMove;
        //是否是机器人的炮弹
        private bool IsJiQiRen;
        //机器人椅子ID
        private byte btProcUserChairID;

        /// <summary>
        /// Distance factor for homing flight, grown by deltaTime*BulletSpeed each homing frame;
        /// with BulletSpeed 2, half a second of homing gives 1.0, placing the bullet 400 units from
        /// the cannon point along the aim line.
        /// </summary>
        private float wait_long = 0f;

        private void Awake()
        {
            // Cached once per instance, so later reuse of the pooled bullet still has it even
            // though InitData does not set it.
            MyTransform = transform;
        }

        /// <summary>
        /// Resets every per-flight flag (HasHit, IsCanMove, wait_long, lifetime) because the object
        /// is reused from the bullet pool; a null followTarget means plain straight flight with
        /// wall bounces.
        /// </summary>
        public void InitData(Fish_40000108 followTarget, UIPlayerGroup_40000108 playerGroup, Vector3 beginPos, bool isMyBullet, UInt16 bulletID,
                             byte powerFlag, bool isTwoBullet, bool JiQiRen, byte ChairID)
        {
            FollowTargetFish = followTarget;
            PlayerGroup = playerGroup;
            IsMyBullet = isMyBullet;
            BulletID = bulletID;
            PowerFlag = powerFlag;
            IsTwoBullet = isTwoBullet;
            MoveDirection = transform.TransformDirection(Vector3.forward);
            MaxDestroyTime = 0.0f;
            HasHit = false;
            ControlValue = false;
            // Homing re-reads BeginPos.position every frame, so the aim line always starts at the
            // cannon's current bullet point.
            BeginPos = playerGroup.Trans_BulletPosition;
            IsCanMove = true;
            TempTime = 0.02f;
            wait_long = 0f;
            IsJiQiRen = JiQiRen;
            btProcUserChairID = ChairID;
        }

        #region 子弹移动
        // Update is called once per frame
        private void Update()
        {
            // Cleared by DestroyBullet, so a bullet waiting in the pool no longer moves until
            // InitData runs again.
            if (!IsCanMove)
            {
                return;
            }
            //子弹移出屏幕--水平移动
            if (MyTransform.localPosition.x > GameManager_40000108.Instance.ResolutionWidth / 2.0f || MyTransform.localPosition.x < -GameManager_40000108.Instance.ResolutionWidth / 2.0f)
            {
                //旋转控制
                MyTransform.localEulerAngles = new Vector3(MyTransform.eulerAngles.x, -MyTransform.eulerAngles.y, 0.0f);
                //水平右
                if (MyTransform.localPosition.x > GameManager_40000108.Instance.ResolutionWidth / 2.0f)
                {
                    // The rotation just above negates the yaw to mirror the heading off a side
                    // wall; clamping x back onto the edge stops the bullet from staying outside
                    // and flipping again on the next frame.
                    MyTransform.localPosition = new Vector3(GameManager_40000108.Instance.ResolutionWidth / 2.0f, MyTransform.localPosition.y, MyTransform.localPosition.z);
                }
                //水平左
                if (MyTransform.localPosition.x < -GameManager_40000108.Instance.ResolutionWidth / 2.0f)
                {
                    MyTransform.localPosition = new Vector3(-GameManager_40000108.Instance.ResolutionWidth / 2.0f, MyTransform.localPosition.y, MyTransform.localPosition.z);
                }
            }
            //子弹移出屏幕--垂直移动
            if (MyTransform.localPosition.y > GameManager_40000108.Instance.ResolutionHeigth / 2.0f || MyTransform.localPosition.y < -GameManager_40000108.Instance.ResolutionHeigth / 2.0f)
            {
                //旋转控制
                MyTransform.localEulerAngles = new Vector3(-MyTransform.eulerAngles.x, MyTransform.eulerAngles.y, 0.0f);
                //垂直下
                if (MyTransform.localPosition.y > GameManager_40000108.Instance.ResolutionHeigth / 2.0f)
                {
                    // Same bounce for the top and bottom edges: pitch is negated above, then y is
                    // clamped back to the edge.
                    MyTransform.localPosition = new Vector3(MyTransform.localPosition.x, GameManager_40000108.Instance.ResolutionHeigth / 2.0f, MyTransform.localPosition.z);
                }
                //垂直上
                if (MyTransform.localPosition.y < -GameManager_40000108.Instance.ResolutionHeigth / 2.0f)
                {
                    MyTransform.localPosition = new Vector3(MyTransform.localPosition.x, -GameManager_40000108.Instance.ResolutionHeigth / 2.0f, MyTransform.localPosition.z);
                }
            }
            //追踪鱼移动
            if (FollowTargetFish != null && !FollowTargetFish.IsDead && FollowTargetFish.IsCanHit &&
                GameManager_40000108.Instance.CurrentGameState != GameState.GameState_Jiesuan)
            {
                // Fish position relative to the UI root, the same space the fish uses for its own
                // screen checks.
                Vector3 from1 = FollowTargetFish.GetFishLocalPosition();
                // The cannon point in bullet-pool local space; both ends then take the bullet's
                // own z so the aim is purely 2D.
                Vector3 from = GamePoolManager_40000108.Instance.BulletSpawnPool.transform.InverseTransformPoint(BeginPos.position);
                Vector3 target = new Vector3(from1.x, from1.y, MyTransform.localPosition.z);
                Vector3 from_ = new Vector3(from.x, from.y, MyTransform.localPosition.z);
                Vector3 center = (target - from_).normalized;
                // Vector3.Angle is unsigned (0 to 180), so the angle to down picks the sign:
                // aiming straight up gives 90 to right and 180 to down, which is over 90, so the
                // result is -90; aiming straight down gives +90.
                float newValue = Vector3.Angle(center, Vector3.right); ;
                float newValue2 = Vector3.Angle(center, Vector3.down);
                if (newValue2 > 90)
                {
                    newValue = -newValue;
                }
                // The signed angle is applied as the X rotation with a fixed 90 yaw, the same
                // convention the fish uses for facing.
                MyTransform.localEulerAngles = new Vector3(newValue, 90, 0);
                wait_long += Time.deltaTime * BulletSpeed;
                // Position is rebuilt from the cannon point each frame rather than stepped, so the
                // bullet stays on the line from cannon to the fish's current position; if the fish
                // moves, the bullet shifts onto the new line at the same distance.
                transform.localPosition = new Vector3(
                    from.x + 400 * center.x * wait_long,
                    from.y + 400 * center.y * wait_long,
                    MyTransform.localPosition.z);
            }
            else
            {
                // Used when there is no target, the target is dead or off-screen, or the game is
                // in the Jiesuan state; flight then continues straight from wherever the bullet
                // is.
                MyTransform.Translate(transform.TransformDirection(Vector3.forward) * Time.deltaTime * BulletSpeed, Space.World);
            }
        }
        #endregion

        #region 修改子弹角度方向
        /// <summary>
        /// 修改子弹角度方向
        /// </summary>
        /// <param name="moveDirection">移动方向</param>
        /// <param name="parentTrans">修改角度基准坐标点</param>
        /// <returns></returns>
        public float GetBulletRotateAngle(Vector3 moveDirection, Transform parentTrans)
        {
            // Same signed-angle rule as the fish's facing: angle to the parent's right, negated
            // when the direction lies within 90 degrees of the parent's up; e.g. a direction along
            // the parent's up gives -90.
            float newValue = Vector3.Angle(moveDirection, parentTrans.InverseTransformDirection(Vector3.right));
            float newValue2 = Vector3.Angle(moveDirection, parentTrans.InverseTransformDirection(Vector3.up));
            if (newValue2 < 90)
            {
                newValue = -newValue;
            }
            return newValue;
        }
        #endregion
        //碰撞检测
        private void OnTriggerEnter(Collider other)
        {
            // HasHit stops a second trigger from reporting again before the pool takes the object;
            // during the Jiesuan state collisions are ignored.
            if (HasHit || GameManager_40000108.Instance.CurrentGameState == GameState.GameState_Jiesuan)
            {
                return;
            }

            //fish碰撞子弹检测
            if (other.gameObject.layer == LayerMask.NameToLayer("Fish"))
            {
                Fish_40000108 hitFish = other.gameObject.GetComponent<Fish_40000108>();
                //FollowTargetFish不是空的  并且   碰撞检测到的对象不是FollowTargetFish    && FollowTargetFish.IsCanHit为否则不碰撞      && !FollowTargetFish.IsDead
                if (FollowTargetFish != null && !FollowTargetFish.Equals(hitFish) && FollowTargetFish.IsCanHit && !FollowTargetFish.IsDead)
                {
                    // While the locked target is alive and hittable, other fish are passed
                    // through; once it dies or leaves the screen, any fish can stop the bullet.
                    return; //返回
                }
                // Set before DestroyBullet so any further trigger on this object returns at the
                // first check.
                HasHit = true;
                DestroyBullet();

                // The reported position is the fish's, not the bullet's, converted below with
                // RealPointToScreenPoint and truncated to short.
                Vector3 hitPos = hitFish.GetFishLocalPosition();
                float hitx = hitPos.x;
                float hity = hitPos.y;

                // Bullets of other players, and robot bullets that fail the check below, only show
                // the net and send nothing.
                if (IsMyBullet && !IsJiQiRen)
                {
                    //命中鱼的消息发送
                    GameManager_40000108.Instance.RealPointToScreenPoint(ref hitx, ref hity);
                    CMD_C_HitFish HitFish = new CMD_C_HitFish();
                    HitFish.dwBulletID = BulletID;
                    HitFish.dwFishID = hitFish.FishData.dwFishID;
                    HitFish.nCaptureNetX = (short)(hitx);
                    HitFish.nCaptureNetY = (short)(hity);
                    GameManager_40000108.Instance.SendGameData(HitFish, 180, 268435458);
                }
                else
                {
                    // A robot bullet is reported only when the local player's direction equals the
                    // direction the game manager gives for this group's HelJiQiRen_ID.
                    if ((GameUIManager_40000108.Instance.MyPlayerGroup.Direction == GameManager_40000108.Instance.GetFishPlayerDirection(PlayerGroup.HelJiQiRen_ID)) && IsJiQiRen)
                    {
                        //机器人命中鱼的消息发送
                        GameManager_40000108.Instance.RealPointToScreenPoint(ref hitx, ref hity);
                        CMD_C_RobotHitFishFromUser RobotHitFish = new CMD_C_RobotHitFishFromUser();
                        // The chair ID stored by InitData says which robot fired.
                        RobotHitFish.btRobotChairID = btProcUserChairID;
                        RobotHitFish.dwBulletID = BulletID;
                        RobotHitFish.dwFishID = hitFish.FishData.dwFishID;
                        RobotHitFish.nCaptureNetX = (short)(hitx);
                        RobotHitFish.nCaptureNetY = (short)(hity);
                        GameManager_40000108.Instance.SendGameData(RobotHitFish, 180, 268435476);
                    }
                }
            }
        }
        //收网
        public void DestroyBullet()
        {
            Transform net;
            // Net prefab choice: double-barrel uses the _2 prefabs, single uses _3; PowerFlag 1
            // gives blue, 2 gives red, and any other flag colours the net by the owner's seat.
            if (IsTwoBullet)//是双联炮
            {
                //根据威力标志显示不同的炮网颜色
                if (PowerFlag == 1)
                {
                    net = GamePoolManager_40000108.Instance.NetSpawnPool.Spawn(GamePoolManager_40000108.Instance.Trans_NetBlue_2);
                }
                else if (PowerFlag == 2)
                {
                    net = GamePoolManager_40000108.Instance.NetSpawnPool.Spawn(GamePoolManager_40000108.Instance.Trans_NetRed_2);
                }
                else
                {
                    // Default for seats outside 0 to 5; seat 0 maps to the same prefab.
                    Transform parent = GamePoolManager_40000108.Instance.Trans_Net_2;
                    switch (PlayerGroup.UserInfo.iDeskStation)
                    {
                        case 0:
                            parent = GamePoolManager_40000108.Instance.Trans_Net_2;
                            break;
                        case 1:
                            parent = GamePoolManager_40000108.Instance.Trans_NetGreen_2;
                            break;
                        case 2:
                            parent = GamePoolManager_40000108.Instance.Trans_NetPurple_2;
                            break;
                        case 3:
                            parent = GamePoolManager_40000108.Instance.Trans_NetYellow_2;
                            break;
                        case 4:
                            parent = GamePoolManager_40000108.Instance.Trans_NetPink_2;
                            break;
                        case 5:
                            parent = GamePoolManager_40000108.Instance.Trans_NetRed_2;
                            break;
                    }
                    net = GamePoolManager_40000108.Instance.NetSpawnPool.Spawn(parent);
                }
            }
            else
            {
                if (PowerFlag == 1)
                {
                    net = GamePoolManager_40000108.Instance.NetSpawnPool.Spawn(GamePoolManager_40000108.Instance.Trans_NetBlue_3);
                }
                else if (PowerFlag == 2)
                {
                    net = GamePoolManager_40000108.Instance.NetSpawnPool.Spawn(GamePoolManager_40000108.Instance.Trans_NetRed_3);
                }
                else
                {
                    Transform parent = GamePoolManager_40000108.Instance.Trans_Net_3;
                    switch (PlayerGroup.UserInfo.iDeskStation)
                    {
                        case 0:
                            parent = GamePoolManager_40000108.Instance.Trans_Net_3;
                            break;
                        case 1:
                            parent = GamePoolManager_40000108.Instance.Trans_NetGreen_3;
                            break;
                        case 2:
                            parent = GamePoolManager_40000108.Instance.Trans_NetPurple_3;
                            break;
                        case 3:
                            parent = GamePoolManager_40000108.Instance.Trans_NetYellow_3;
                            break;
                        case 4:
                            parent = GamePoolManager_40000108.Instance.Trans_NetPink_3;
                            break;
                        case 5:
                            parent = GamePoolManager_40000108.Instance.Trans_NetRed_3;
                            break;
                    }
                    net = GamePoolManager_40000108.Instance.NetSpawnPool.Spawn(parent);
                    
                }
            }
            //位置场景，并且播放动画
            net.localPosition = transform.localPosition;
            // Scale is reset so the pooled net's size does not depend on how it was left when last
            // despawned.
            net.localScale = Vector3.one;
            UINet_40000108 uiNet = net.GetComponent<UINet_40000108>();
            // The animation is optional; a net prefab without UINet_40000108 is just shown.
            if (uiNet != null)
            {
                uiNet.PlayAni();
            }

            // Stops Update from moving the bullet.
            IsCanMove = false;
            // Guarded because DestroyBullet is public and the ID may already be gone from the
            // dictionary.
            if (PlayerGroup.DicBullets.ContainsKey(BulletID))
            {
                PlayerGroup.DicBullets.Remove(BulletID);
            }
            //回收炮网和子弹
            GamePoolManager_40000108.Instance.NetSpawnPool.Despawn(net, 0.75f);
            // The net lingers 0.75 seconds so its animation can play, while the bullet returns to
            // its pool at once.
            GamePoolManager_40000108.Instance.BulletSpawnPool.Despawn(transform);
        }
    }
}
