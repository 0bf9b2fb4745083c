/*
 * Drives one player block on the tile grid. It records which grid points the block covers and
 * animates each action with HOTween sequences. Set places and sizes the block, and the Move,
 * Death, Clear, Teleportation, MovingWalker and SizeChange methods each call TransformReady.
 * TransformReady re-anchors the outer transform at a grid point, adding an edge offset for rolls,
 * while the mesh child keeps its world place; the method then tweens the outer transform. Move and
 * Death get their grid step, edge offset and 90-degree rotation from SetMoveInfo. The callback
 * given to Set runs when a Move finishes, and Death replaces it and runs it after the fall.
 */
using UnityEngine;
using Holoville.HOTween;

public class Cube : BMRecycler
{
	/// <summary>
	/// 큐브 메테리얼 참조
	/// </summary>
    [SerializeField]
    private MeshRenderer    material;
    /// <summary>
    /// 큐브 오브젝트 참조
    /// </summary>
    [SerializeField]
    private GameObject      obj;
    /// <summary>
    /// 큐브 형상 (기본/짧음)
    /// </summary>
    public CUBE_TYPE        type = CUBE_TYPE.NORMAL;
	/// <summary>
	/// 큐브 이동방향
	/// </summary>
    public CUBE_DIRECTION   direction = CUBE_DIRECTION.NONE;
	/// <summary>
	/// 큐브 상태
	/// </summary>
    public CUBE_STATE       state;
	/// <summary>
	/// 큐브 위치
	/// </summary>
    public Point[]          point;
	/// <summary>
	/// 큐브 콜백
	/// </summary>
    private System.Action   OnAction;

	/// <summary>
	/// 큐브 세팅
	/// </summary>
	/// <param name="_type">큐브 형상</param>
	/// <param name="_point">큐브 위치</param>
	/// <param name="_isSetAniPos">큐브를 높은 위치에서 시작시킬지 여부</param>
	/// <param name="_action">큐브 콜백</param>
    public void Set(CUBE_TYPE _type, Point _point, bool _isSetAniPos, System.Action _action)
    {
		this.SetMaterial();
        this.direction  = CUBE_DIRECTION.NONE;
        this.state      = CUBE_STATE.NONE;
        this.type       = _type;

        // The enum's integer value is used as the block height in cube units. The mesh is lifted
        // by half that height so its base sits on the pivot: with a value of 2 it is raised one
        // cube height and scaled to two.
        this.obj.transform.localPosition    = Utility.cubeSize.y * 0.5f * (int)_type * Vector3.up;
        this.obj.transform.localEulerAngles = Vector3.zero;
        this.obj.transform.localScale       = new Vector3(Utility.cubeSize.x, Utility.cubeSize.y * (int)_type, Utility.cubeSize.z);
        // The same integer gives the number of covered points. They all start on the one tile,
        // which is how a block standing upright is recorded.
        this.point                          = new Point[(int)_type];
        for(int i = 0; i < this.point.Length; i ++)
        {
            this.point[i] = _point;
        }

        // A height of 20 starts the block high above the board instead of resting at half a tile.
        this.transform.localPosition    = Utility.GetWorldPos(new Vector3(_point.x, _isSetAniPos ? 20.0f : Utility.tileSize.y * 0.5f, _point.y));
        this.transform.localEulerAngles = Vector3.zero;
        this.transform.localScale       = Vector3.one;

        this.OnAction   = _action;
    }
	/// <summary>
	/// 큐브 메테리얼 리소스 교체
	/// </summary>
	public void SetMaterial()
    {
        // The texture comes from the skin data entry selected by the saved current-skin index.
        this.material.material.mainTexture = Resources.Load("Cube_Textures/" + DataContainer<Data.Root>.Data.skinData[DataContainer<Data.Root>.Data.gameData.record.currSkinIndex].name) as Texture;
    }
	/// <summary>
	/// 큐브 움직임
	/// </summary>
	/// <param name="_direction"></param>
    public void Move(CUBE_DIRECTION _direction)
    {
        Point       nextPoint;
        Vector3     conditioningValue;
        Vector3     rotationValue;

        // The grid step, pivot offset and rotation all come from the one direction, so the point
        // update and the tumble animation stay in agreement.
        this.SetMoveInfo(_direction, out nextPoint, out conditioningValue, out rotationValue);

        switch(this.type)
        {
            // A short block only ever rolls onto the next tile.
            case CUBE_TYPE.SHORT:   { this.point[0].Set(this.point[0].x + nextPoint.x, this.point[0].y + nextPoint.y); } break;
            case CUBE_TYPE.NORMAL:
            case CUBE_TYPE.LONG:
            {
                // The block is standing, so it tips over and lies across the next tiles in a row:
                // point i moves i+1 steps. Standing at (3,3) with two points and moving RIGHT
                // gives (4,3) and (5,3).
                if(this.direction == CUBE_DIRECTION.NONE)
                {
                    for(int i = 0; i < this.point.Length; i ++)
                    {
                        this.point[i].Set(this.point[i].x + nextPoint.x * (i + 1), this.point[i].y + nextPoint.y * (i + 1));
                    }
                    this.direction = _direction;
                }
                else if((int)_direction % 2 == (int)this.direction % 2)                    
                {
                    // Rolling on in the stored direction stands the block beyond its far end; any
                    // other matching direction stands it beyond point 0. Lying on (4,3),(5,3)
                    // toward RIGHT, a RIGHT move yields (6,3) and a LEFT move yields (3,3).
                    int idx = (_direction == this.direction) ? this.point.Length - 1 : 0;
                    this.point[0].Set(this.point[idx].x + nextPoint.x, this.point[idx].y + nextPoint.y);
                    for(int i = 1; i < this.point.Length; i ++)
                    {                        
                        this.point[i] = this.point[0];
                    }
                    this.direction = CUBE_DIRECTION.NONE;
                }
                else
                {
                    // Any other direction rolls the lying block sideways: every point shifts one
                    // tile and the stored direction is kept.
                    for(int i = 0; i < this.point.Length; i ++)
                    {
                        this.point[i].Set(this.point[i].x + nextPoint.x, this.point[i].y + nextPoint.y);
                    }
                }
            } break;
        }

        // This runs after the points change, so point 0 is already the new tile. The pivot
        // therefore lands on the shared edge between old and new tiles, and a 90-degree turn about
        // it tips the block across.
        this.TransformReady(this.point[0], conditioningValue);
        this.state = CUBE_STATE.MOVE;

        // OnAction is called with no null check, so Set or Death must have supplied a callback
        // before any Move.
        Sequence seq = new Sequence(new SequenceParms().OnComplete(delegate() 
        {
            this.OnAction();
        }));
        seq.Insert(0.0f, HOTween.To(this.transform, 0.17f, new TweenParms().Prop("localRotation", rotationValue).Ease(EaseType.Linear)));
        seq.Play();
    }
	/// <summary>
	/// 클리어 처리
	/// </summary>
    public void Clear()
    {
        // Scaling the parent by -1 on y takes a unit scale to zero height, which flattens the
        // block into the tile. The 0.1 drop afterwards sinks it slightly.
        this.TransformReady(this.point[0], Vector3.zero);

        Sequence seq = new Sequence(new SequenceParms().OnComplete(delegate() 
        {
            BMSoundHelper.Play("Finish");
            this.transform.localPosition -= Vector3.up * 0.1f;
            this.state = CUBE_STATE.NONE;
        }));
        // The parent is reset to unit scale in Set, so this target height is zero.
        seq.Insert(0.0f, HOTween.To(this.transform, 0.3f, new TweenParms().Prop("localScale", this.transform.localScale - Vector3.up).Ease(EaseType.EaseInCubic)));
        seq.Play();
    }
	/// <summary>
	/// 죽음
	/// </summary>
	/// <param name="_direction"></param>
	/// <param name="_dropPointIndex"></param>
	/// <param name="_action"></param>
    public void Death(CUBE_DIRECTION _direction, int _dropPointIndex, System.Action _action)
    {
        // The previous callback is overwritten, so the Move callback no longer runs after this.
        this.OnAction = _action;

        Point       nextPoint;
        Vector3     conditioningValue;
        Vector3     rotationValue;

        this.SetMoveInfo(_direction, out nextPoint, out conditioningValue, out rotationValue);
        // The drop index picks which covered point the block tips over from.
        this.TransformReady(this.point[_dropPointIndex], conditioningValue);
        
        Sequence seq = new Sequence(new SequenceParms().OnComplete(delegate() 
        {
            this.Drop();
        }));
        // With NONE, SetMoveInfo returns zero rotation and the tween has no duration, so the block
        // falls straight down.
        seq.Insert(0.0f, HOTween.To(this.transform, (_direction == CUBE_DIRECTION.NONE) ? 0.0f : 0.2f, new TweenParms().Prop("localRotation", rotationValue).Ease(EaseType.Linear)));
        seq.Play();
    }
	/// <summary>
	/// 떨어짐
	/// </summary>
    private void Drop()
    {
        Sequence seq = new Sequence(new SequenceParms().OnStart(delegate() 
        {
            BMSoundHelper.Play("Dropout");
        }).OnComplete(delegate() 
        {
            this.OnAction();
        }));
        // The fall of 20 units mirrors the drop-in height used by Set.
        seq.Insert(0.0f, HOTween.To(this.transform, 0.3f, new TweenParms().Prop("localPosition", this.transform.localPosition - Vector3.up * 20.0f).Ease(EaseType.EaseInCubic)));
        seq.Play();
    }
	/// <summary>
	/// 워프
	/// </summary>
	/// <param name="_effectPoint"></param>
    public void Teleportation(Point _effectPoint)
    {
        // The pivot is anchored at the old tile before the points jump, so the flattening happens
        // in place.
        this.TransformReady(this.point[0], Vector3.zero);
        for(int i = 0; i < this.point.Length; i ++)
        {
            this.point[i].Set(_effectPoint);
        }

        Sequence seq = new Sequence(new SequenceParms().OnComplete(delegate() 
        {
            BMSoundHelper.Play("Teleport");
            // TransformReady reuses the current y, so this 0.1 drop carries over to the new tile.
            // InitScale adds the 0.1 back.
            this.transform.localPosition = this.transform.localPosition - Vector3.up * 0.1f;
            // Passing true keeps the mesh attached to the parent, so the flattened block moves to
            // the new tile as one piece.
            this.TransformReady(this.point[0], Vector3.zero, true);
            this.InitScale();
        }));
        seq.Insert(0.0f, HOTween.To(this.transform, 0.3f, new TweenParms().Prop("localScale", this.transform.localScale - Vector3.up).Ease(EaseType.EaseInCubic)));
        seq.Play();
    }
	/// <summary>
	/// 재조정되는 큐브 스케일
	/// </summary>
    private void InitScale()
    {
        Sequence seq = new Sequence(new SequenceParms().OnComplete(delegate() 
        {
            BMSoundHelper.Play("Teleport");
            this.transform.localPosition = this.transform.localPosition + Vector3.up * 0.1f;
            this.state = CUBE_STATE.NONE;
        }));
        // The regrow starts 0.1 seconds into the sequence and restores the unit height removed in
        // Teleportation. State returns to NONE only after it ends.
        seq.Insert(0.1f, HOTween.To(this.transform, 0.2f, new TweenParms().Prop("localScale", this.transform.localScale + Vector3.up).Ease(EaseType.EaseInCubic)));
        seq.Play();
    }
	/// <summary>
	/// 움직이는 블록
	/// </summary>
	/// <param name="_effectPoint"></param>
    public void MovingWalker(Point _effectPoint)
    {
        this.TransformReady(this.point[0], Vector3.zero);

        // The offset is taken before the points are overwritten, since it needs the old point 0.
        // Grid x maps to world x and grid y to world z.
        Vector3 value = new Vector3((_effectPoint.x - this.point[0].x) * Utility.tileSize.x, 0.0f, (_effectPoint.y - this.point[0].y) * Utility.tileSize.z);
        for(int i = 0; i < this.point.Length; i ++)
        {
            this.point[i].Set(_effectPoint);
        }

        Sequence seq = new Sequence(new SequenceParms().OnStart(delegate() 
        {
            BMSoundHelper.Play("Moving");
        }).OnComplete(delegate()
        {
            this.state = CUBE_STATE.NONE;
        }));
        seq.Insert(0.0f, HOTween.To(this.transform, 0.2f, new TweenParms().Prop("localPosition", this.transform.localPosition + value).Ease(EaseType.EaseInCubic)));
        seq.Play();
    }
	/// <summary>
	/// 변형 블록(큰 블록에서 짧은 블록으로 변경, 짧은 블록에서 큰 블록으로 변경)
	/// </summary>
    public void SizeChange()
    {
        this.TransformReady(this.point[0], Vector3.zero);

        this.obj.transform.localEulerAngles = Vector3.zero;
        Vector3 localPos                    = Vector3.zero;
        // Only NORMAL shrinks to SHORT. Any other type, LONG included, becomes NORMAL with two
        // points on point 0's tile.
        if(type == CUBE_TYPE.NORMAL)
        {
            this.type   = CUBE_TYPE.SHORT;
            localPos    = this.obj.transform.localPosition + Utility.cubeSize.y * -0.5f * Vector3.up;
            this.point  = new Point[] { this.point[0] };
        }
        else
        {
            this.type   = CUBE_TYPE.NORMAL;
            localPos    = this.obj.transform.localPosition + Utility.cubeSize.y * 0.5f * Vector3.up;
            // The mesh is raised or lowered by half a cube height, so its base stays on the pivot
            // while its height changes.
            this.point  = new Point[] { this.point[0], this.point[0] };    
        }

        Sequence seq = new Sequence(new SequenceParms().OnStart(delegate() 
        {
            BMSoundHelper.Play("Conversion");
        }).OnComplete(delegate()
        {
            this.state = CUBE_STATE.NONE;
        }));
        seq.Insert(0.0f, HOTween.To(this.obj.transform, 0.2f, new TweenParms().Prop("localPosition", localPos).Ease(EaseType.EaseInCubic)));
        // The new height is computed from the type already set above, so it matches the new point
        // count.
        seq.Insert(0.0f, HOTween.To(this.obj.transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(Utility.cubeSize.x, (int)this.type * Utility.cubeSize.y, Utility.cubeSize.z)).Ease(EaseType.EaseInCubic)));
        seq.Play();
    }
	/// <summary>
	/// 이동정보 셋팅(방향별로 다른 정보를 세팅)
	/// </summary>
	/// <param name="_direction"></param>
	/// <param name="_nextPoint"></param>
	/// <param name="_conditioningValue"></param>
	/// <param name="_rotationValue"></param>
    private void SetMoveInfo(CUBE_DIRECTION _direction, out Point _nextPoint, out Vector3 _conditioningValue, out Vector3 _rotationValue)
    {
        // For each direction the pivot offset is half a tile against the move, and the rotation is
        // 90 degrees about the horizontal axis that tips the block that way.
        switch(_direction)
        {
            case CUBE_DIRECTION.UP:
            _nextPoint          = new Point(0, 1);
            _conditioningValue  = Utility.tileSize.z * 0.5f * Vector3.back;
            _rotationValue      = 90.0f * Vector3.right;
            break;

            case CUBE_DIRECTION.RIGHT:
            _nextPoint          = new Point(1, 0);
            _conditioningValue  = Utility.tileSize.z * 0.5f * Vector3.left;
            _rotationValue      = 90.0f * Vector3.back;
            break;

            case CUBE_DIRECTION.DOWN:
            _nextPoint          = new Point(0, -1);
            _conditioningValue  = Utility.tileSize.z * 0.5f * Vector3.forward;
            _rotationValue      = 90.0f * Vector3.left;
            break;

            case CUBE_DIRECTION.LEFT:
            _nextPoint          = new Point(-1, 0);
            _conditioningValue  = Utility.tileSize.z * 0.5f * Vector3.right;
            _rotationValue      = 90.0f * Vector3.forward;
            break;

            // NONE and any unlisted value produce no step, offset or rotation.
            default:
            _nextPoint          = new Point(0, 0);
            _conditioningValue  = Vector3.zero;
            _rotationValue      = Vector3.zero;
            break;
        }
    }
	/// <summary>
	/// 이동을 위한 기준점 위치
	/// </summary>
	/// <param name="_readyPoint"></param>
	/// <param name="_conditioningValue"></param>
	/// <param name="_isMoveChild"></param>
    private void TransformReady(Point _readyPoint, Vector3 _conditioningValue, bool _isMoveChild = false)
    {
        // Detaching the mesh first keeps its world position while the parent moves and its
        // rotation resets; reattaching afterwards leaves the mesh where it was.
        if(!_isMoveChild)
        {
            this.obj.transform.parent = this.transform.parent;
        }
        // Only x and z come from the grid point; the current height is kept.
        Vector3 parent = Utility.GetWorldPos(new Vector3(_readyPoint.x, this.transform.localPosition.y, _readyPoint.y));
        this.transform.localPosition = new Vector3(parent.x + _conditioningValue.x, parent.y, parent.z + _conditioningValue.z);
        this.transform.localEulerAngles = Vector3.zero;
        this.obj.transform.parent = this.transform;
    }
}
