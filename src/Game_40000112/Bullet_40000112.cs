/*
 * Moves one fired bullet and reports its first fish hit to the server. It either flies straight
 * and reflects off the screen edges, or homes in on a locked fish. InitData must be called on each
 * spawned instance before it moves, because it sets the owning player group, the target and the
 * per-shot flags that Update, OnTriggerEnter and DestroyBullet read. On a hit, OnTriggerEnter
 * marks the bullet spent and calls DestroyBullet, which shows a net effect and returns the bullet
 * to its pool. It then sends a hit message for the player's own bullet, or for a robot bullet that
 * this client reports.
 */
using UnityEngine;
using Game_Fish;

namespace Game_40000112
{
public class Bullet_40000112 : MonoBehaviour
{
    private Vector3 MoveDirection;
    private bool IsTwoBullet;
    private byte PowerFlag;
    private Transform MyTransform;
    private bool IsMyBullet;
    private ushort BulletID;
    private UIPlayerGroup_40000112 PlayerGroup;
    private float TempTime;
    /// <summary>
    /// Locked fish to home in on; if it is null, dead or not hittable, the bullet flies straight
    /// instead.
    /// </summary>
    private Fish_40000112 FollowTargetFish;
    /// <summary>
    /// Scales both straight travel and the growth of wait_long on the homing path.
    /// </summary>
    private float BulletSpeed = 2f;

    private float MaxDestroyTime;
    private bool ControlValue;
	private Transform BeginPos;
    /// <summary>
    /// Set on the first accepted hit, so later trigger events of the same bullet are ignored.
    /// </summary>
    private bool HasHit;
    /// <summary>
    /// Cleared by DestroyBullet, so Update stops moving a bullet that is being despawned.
    /// </summary>
    private bool IsCanMove;

    private bool IsJiQiRen;
    private byte btProcUserChairID;
    /// <summary>
    /// Homing progress: the bullet is placed 300 * wait_long units from the muzzle along the line
    /// to the fish.
    /// </summary>
    private float wait_long = 0.0f;

    void Awake ()
	{
		// Cached because Update reads the transform many times each frame.
		MyTransform = transform;
	}
    //一发子弹 初始化数据
	public void InitData(Fish_40000112 followTarget, UIPlayerGroup_40000112 playerGroup, Vector3 beginPos, bool isMyBullet, ushort bulletID, byte powerFlag, bool isTwoBullet ,bool JiQiRen,byte ChairID)
	{
        // Every per-shot field is reset here, because bullets come back from BulletSpawnPool and
        // old values of HasHit, IsCanMove and wait_long would otherwise carry over.
        FollowTargetFish = followTarget;
	    PlayerGroup = playerGroup;

        IsMyBullet = isMyBullet;
	    BulletID = bulletID;
	    PowerFlag = powerFlag;
        IsTwoBullet = isTwoBullet;

        MoveDirection = transform.TransformDirection(Vector3.forward);
	    MaxDestroyTime = 0;
        HasHit = false;
        ControlValue = false;
        // The homing path is measured from this muzzle transform's current position every frame.
        BeginPos = playerGroup.Trans_BulletPosition;
	    IsCanMove = true;
	    TempTime = 0.02f;
        wait_long = 0.0f;

        IsJiQiRen = JiQiRen;
	    btProcUserChairID = ChairID;

    }

    void Update()
    {
        // Stays false after DestroyBullet until the next InitData.
        if (!IsCanMove)
        {
            return;
        }
        //子弹打到屏幕边线回弹
        if (MyTransform.localPosition.x > GameManager_40000112.Instance.ResolutionWidthHalf || MyTransform.localPosition.x < -GameManager_40000112.Instance.ResolutionWidthHalf)
        {
            //子弹旋转
            MyTransform.localEulerAngles = new Vector3(MyTransform.eulerAngles.x, - MyTransform.eulerAngles.y, 0f);
            // The rotation above mirrored the heading; clamping x onto the edge keeps the next
            // frame from finding the bullet still outside and mirroring it back.
            if (MyTransform.localPosition.x > GameManager_40000112.Instance.ResolutionWidthHalf)
            {
                MyTransform.localPosition = new Vector3(GameManager_40000112.Instance.ResolutionWidthHalf, MyTransform.localPosition.y, MyTransform.localPosition.z);
            }
            if (MyTransform.localPosition.x < -GameManager_40000112.Instance.ResolutionWidthHalf)
            {
                MyTransform.localPosition = new Vector3(-GameManager_40000112.Instance.ResolutionWidthHalf, MyTransform.localPosition.y, MyTransform.localPosition.z);
            }
        }
        // Top and bottom edges work the same way but negate the x angle; a corner hit passes both
        // checks and is mirrored on both axes.
        if (MyTransform.localPosition.y > GameManager_40000112.Instance.ResolutionHeightHalf || MyTransform.localPosition.y < -GameManager_40000112.Instance.ResolutionHeightHalf)
        {
            MyTransform.localEulerAngles = new Vector3(-MyTransform.eulerAngles.x, MyTransform.eulerAngles.y,0f);
            if (MyTransform.localPosition.y > GameManager_40000112.Instance.ResolutionHeightHalf)
            {
                MyTransform.localPosition = new Vector3(MyTransform.localPosition.x, GameManager_40000112.Instance.ResolutionHeightHalf, MyTransform.localPosition.z);
            }
            if (MyTransform.localPosition.y < -GameManager_40000112.Instance.ResolutionHeightHalf)
            {
                MyTransform.localPosition = new Vector3(MyTransform.localPosition.x, -GameManager_40000112.Instance.ResolutionHeightHalf, MyTransform.localPosition.z);
            }
        }

        //如果子弹为导弹，一直向目标方向旋转前进
        if (FollowTargetFish != null && FollowTargetFish.IsDead == false && FollowTargetFish.IsCanHit && GameManager_40000112.Instance.CurrentGameState != GameState.GameState_Jiesuan)
        {
            // Recomputed each frame from the muzzle, so the bullet follows the fish as it moves
            // instead of steering from its own last position.
            Vector3 FishpoPos = FollowTargetFish.GetFishLocalPosition();

            Vector3 bulletPos = GamePoolManager_40000112.Instance.BulletSpawnPool.transform.InverseTransformPoint(BeginPos.position);

            // Both points share the bullet's z, so the direction lies in the screen plane.
            Vector3 normaleVec = (new Vector3(FishpoPos.x, FishpoPos.y, MyTransform.localPosition.z) - new Vector3(bulletPos.x, bulletPos.y, MyTransform.localPosition.z)).normalized;
		
			float rotateAngle = Vector3.Angle(normaleVec,Vector3.right);
			
			float deleangle = Vector3.Angle(normaleVec,Vector3.down);
			// The angle to the right axis lies in 0..180 and is negated when the direction points
			// upward. Example: straight up gives 90, then -90; straight down stays 90.
			if(deleangle > 90)
			{
				rotateAngle = -rotateAngle;
			}
			
            
            MyTransform.localEulerAngles = new Vector3(rotateAngle, 90f, 0f);

	        // With BulletSpeed 2, wait_long reaches 1 after half a second, putting the bullet 300
	        // units from the muzzle.
	        wait_long += Time.deltaTime * BulletSpeed;

            transform.localPosition = new Vector3(bulletPos.x + 300 * normaleVec.x* wait_long, bulletPos.y + 300 * normaleVec.y* wait_long, MyTransform.localPosition.z);
        }
                    else
        {
            //如果非导弹，正常前进
            MyTransform.Translate(transform.TransformDirection(Vector3.forward) * Time.deltaTime * BulletSpeed, Space.World);
        }
    }

    /// <summary>
    /// Gets the bullet rotate angle.
    /// </summary>
    /// <param name="moveDirection">Move direction.</param>
    /// <param name="parentTrans">Parent trans.</param>
    public float GetBulletRotateAngle(Vector3 moveDirection, Transform parentTrans)
    {
        // Same sign rule as the homing code: the angle from the parent's right axis is negated
        // when the direction is within 90 degrees of the parent's up axis.
        float rotateAngle = Vector3.Angle(moveDirection, parentTrans.InverseTransformDirection(Vector3.right));
        float deleAngle = Vector3.Angle(moveDirection, parentTrans.InverseTransformDirection(Vector3.up));

        if(deleAngle < 90)
		{
			rotateAngle = -rotateAngle;
		}

        return rotateAngle;
    }

    void OnTriggerEnter(Collider other)
    {
        //已经命中鱼 || 正在显示结算画面
        if (HasHit || GameManager_40000112.Instance.CurrentGameState == GameState.GameState_Jiesuan)
        {
            return;
        }
        // Both fish layers are accepted; the Fish component is read from the collider's own
        // object.
        if (other.gameObject.layer == LayerMask.NameToLayer("Fish") || other.gameObject.layer == LayerMask.NameToLayer("FishCollider"))
        {
            Fish_40000112 hitFish = other.gameObject.GetComponent<Fish_40000112>();
            //使用导弹状态下，撞到除了目标鱼之外的其他鱼
                if (FollowTargetFish != null && !FollowTargetFish.Equals(hitFish) && FollowTargetFish.IsCanHit && !FollowTargetFish.IsDead)
                {
                    // A homing bullet passes through other fish while its target is alive and
                    // hittable; once the target dies or leaves the hit area, any fish it touches
                    // counts.
                    return;
                }

            // HasHit is set first, so the guard at the top rejects every later trigger event of
            // this bullet.
            HasHit = true;
            DestroyBullet();

            // The reported point is the fish's position, not the bullet's.
            Vector3 fishLocalPos = hitFish.GetFishLocalPosition();
            float hitX = fishLocalPos.x;
            float hitY = fishLocalPos.y;

            // Only the local player's own non-robot bullets send CMD_C_HitFish; other players'
            // bullets send nothing from here.
            if (IsMyBullet && !IsJiQiRen)
            {
                //转换为实际屏幕坐标
                GameManager_40000112.Instance.RealPointToScreenPoint(ref hitX, ref hitY);

                CMD_C_HitFish hitFishData = new CMD_C_HitFish();
                hitFishData.dwBulletID = BulletID;
                hitFishData.dwFishID = hitFish.FishData.dwFishID;
                // Coordinates are converted to screen points first and then cast to short, which
                // drops the fraction.
                hitFishData.nCaptureNetX = (short)hitX;
                hitFishData.nCaptureNetY = (short)hitY;

                GameManager_40000112.Instance.SendGameData<CMD_C_HitFish>(hitFishData, 180, 268435458);
            }
            else if (GameUIManager_40000112.Instance.MyPlayerGroup.Direction == GameManager_40000112.Instance.GetFishPlayerDirection(PlayerGroup.HelJiQiRen_ID) && IsJiQiRen)
            {
                // Robot bullets are reported only when the local player's group direction equals
                // the direction found for this group's HelJiQiRen_ID. Like own hits, they send
                // the fish's position converted to screen coordinates.
                GameManager_40000112.Instance.RealPointToScreenPoint(ref hitX, ref hitY);
                CMD_C_RobotHitFishFromUser hitFishData = new CMD_C_RobotHitFishFromUser();
                hitFishData.btRobotChairID = btProcUserChairID;
                hitFishData.dwBulletID = BulletID;
                hitFishData.dwFishID = hitFish.FishData.dwFishID;
                hitFishData.nCaptureNetX = (short)hitX;
                hitFishData.nCaptureNetY = (short)hitY;

                GameManager_40000112.Instance.SendGameData<CMD_C_RobotHitFishFromUser>(hitFishData, 180, 268435476);
            }
        }
    }

    /// <summary>
    /// Destroies the bullet.
    /// </summary>
    public void DestroyBullet()
    {
        // The net effect is chosen by the owner's group index and by whether the bullet is single
        // or double, and is placed where the bullet was.
        Transform t = GamePoolManager_40000112.Instance.NetSpawnPool.Spawn(GamePoolManager_40000112.Instance.GetNetTransformByIndex(PlayerGroup.index, !IsTwoBullet));
        t.localPosition = transform.localPosition;
        t.localScale = Vector3.one;

        IsCanMove = false;

	    // The ContainsKey check allows the entry to be gone already.
	    if (PlayerGroup.DicBullets.ContainsKey(BulletID))
	    {
	        PlayerGroup.DicBullets.Remove(BulletID);
	    }

	  
        // The net stays visible for 0.75 seconds; the bullet goes back to its pool at once, so its
        // fields are stale until the next InitData.
        GamePoolManager_40000112.Instance.NetSpawnPool.Despawn(t, 0.75f);
        GamePoolManager_40000112.Instance.BulletSpawnPool.Despawn(transform);
    }
}
}
