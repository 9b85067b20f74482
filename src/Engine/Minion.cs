/*
 * A grid-cell unit that is dragged with a single touch and pays out coins. A drag lifts its cell
 * above the other cells, highlights cells on the Map and follows the pointer. On end it restores
 * position, sibling order and the number label, and a second finger cancels the drag. ProduceCoins
 * turns Index, total gold and several multipliers into a payout. It sends that payout to
 * GameManager, LevelsManager and the owning Cell. SetCell must run before any drag or payout,
 * because almost every method dereferences _cell. MinionDraggingHelper lets a cell's number image
 * start the same drag, passing each event on to the cell's minion.
 */
using DG.Tweening;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class Minion : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Static, so it is shared by every instance: it holds the minion's GameObject from BeginDrag
    /// until OnEndDrag clears it.
    /// </summary>
    public static GameObject itemBeingDragged;

    /// <summary>
    /// Tier index: it picks the sprite from MinionsManager.Sprites and the base income in
    /// ProduceCoins, and LevelUp raises it by one.
    /// </summary>
    public int Index;
    public bool DraggingByMagnet;
    
    private Vector3 _startPosition;
    private Transform _startParent;
    private Cell _cell;
    private bool _isDragging;
    private Animator _animator;
    
    /// <summary>
    /// Last payout computed by ProduceCoins, kept for the cell label and for GetProduceCoinsValue.
    /// </summary>
    private double _produceCoins;

    private bool _isRotateAnimationPlaying;

    /// <summary>
    /// Set to false by MinionsManager during tutorial crate steps, which makes all three drag
    /// handlers do nothing.
    /// </summary>
    public bool CanDrag = true;
    
    
    public void OnBeginDrag(PointerEventData eventData) // the same as mouse down
    {
        if (CanDrag)
        {
            // Exactly one touch starts a drag, so two or more fingers, or plain mouse input with
            // touchCount 0, never begin one.
            if (Input.touchCount > 1) return;
            if (Input.touchCount == 1)
            {
                BeginDrag();
            }
        }
    }


    private void BeginDrag()
    {
        itemBeingDragged = gameObject;
        _startPosition = transform.position;
        _startParent = transform.parent;
        
        // With raycasts no longer blocked, pointer events pass through the dragged minion to the
        // cells under it.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
        GameObject grid = transform.parent.transform.parent.gameObject;  // grid --> minionsWrapper --> cell
        // The grid layout is switched off first so that reordering the cell below does not move
        // the cells to new grid slots.
        grid.GetComponent<GridLayoutGroup>().enabled = false;
        
        int sibIndex= transform.parent.GetSiblingIndex();
        // A higher sibling index draws this cell after its neighbours, keeping the dragged minion
        // on top; OnEndDrag puts it back at CellIndex.
        transform.parent.SetSiblingIndex(sibIndex + 20);    // move the cell where minion is with number

        _cell.HideNumber(_cell);
        Map.Instance.HighlightSelectedCells(_cell, Index);
        SoundManager.Instance.PlaySound(Sounds.StartDragMinion);
        _animator.SetTrigger("BigScale");
        _isDragging = true;
    }

    
    public void OnDrag(PointerEventData eventData)
    {
        if (CanDrag)
        {
            // A second finger cancels: clearing pointerDrag stops further drag events for this
            // pointer, OnEndDrag restores state, and the minion snaps to its cell offset now and
            // again 0.5 s later.
            if (Input.touchCount > 1)
            {
                eventData.pointerDrag = null;
                OnEndDrag(eventData);
                SetInitialPos();
                Invoke("SetInitialPos",0.5f);
            }
            if (Input.touchCount == 1)
            {
                // Input.mousePosition follows the single touch because Unity simulates the mouse
                // from touches.
                transform.position = Input.mousePosition;
            }
        }
    }


    public void OnEndDrag(PointerEventData eventData)
    {
        if (CanDrag)
        {
            itemBeingDragged = null;
            GetComponent<CanvasGroup>().blocksRaycasts = true;
            
            // The minion snaps back only if it is still under its start parent; if it was
            // re-parented during the drag, its position is left alone.
            if (transform.parent == _startParent) transform.position = _startPosition;

            transform.parent.SetSiblingIndex(_cell.CellIndex);

            _cell.DisplayNumber(Index);
            Map.Instance.HideAllHighlightedCells();
            
            Map.Instance.SetSiblIndexToAllCells();
        }
        // These two steps sit outside the CanDrag check, so the flag and the scale trigger reset
        // even on a minion that cannot be dragged.
        _isDragging = false;
        _animator.SetTrigger("NormalScale");
    }

    private void SetInitialPos()
    {
        transform.localPosition = new Vector3(0,20,0);
    }

    public bool IsDragging()
    {
        return _isDragging;
    }


    /// <summary>
    /// Same lift as BeginDrag, but without setting itemBeingDragged, highlighting target cells or
    /// playing the start sound.
    /// </summary>
    public void StartDragFromTutorial()
    {
        _startPosition = transform.position;
        _startParent = transform.parent;
        
        GetComponent<CanvasGroup>().blocksRaycasts = false;
        GameObject grid = transform.parent.transform.parent.gameObject;  // grid --> minionsWrapper --> cell
        grid.GetComponent<GridLayoutGroup>().enabled = false;
        
        int sibIndex= transform.parent.GetSiblingIndex();
        transform.parent.SetSiblingIndex(sibIndex + 20);    // move the cell where minion is with number

        _cell.HideNumber(_cell);
        _animator.SetTrigger("BigScale");
        _isDragging = true;
    }
    
    
    public void EndDragFromTutorial()
    {
        if(GetComponent<CanvasGroup>() != null)
        {
            GetComponent<CanvasGroup>().blocksRaycasts = true;
            if (transform.parent == _startParent) transform.position = _startPosition;
            
            transform.parent.SetSiblingIndex(_cell.CellIndex);

            _cell.DisplayNumber(Index);
            Map.Instance.HideAllHighlightedCells();
            
            _animator.SetTrigger("NormalScale");
            _isDragging = false;
        }
    }
    
    
    /// <summary>
    /// Sprites must hold an entry at Index + 1, or the lookup throws. The image stays hidden for
    /// 0.3 s while the number and payout labels update, and ProduceCoins pays out once straight
    /// away.
    /// </summary>
    public void LevelUp()
    {
        Index += 1;
        GetComponent<Image>().sprite = MinionsManager.Instance.Sprites[Index];
        GetComponent<Image>().enabled = false;
        
        ProduceCoins();
        
        _cell.DisplayNumber(Index);
        _cell.DisplayCoinsProduce(_produceCoins);
        Invoke("DisplayMinionImgWithDelay", 0.3f);
    }
    
    
    private void DisplayMinionImgWithDelay()
    {
        GetComponent<Image>().enabled = true;
    }


    private void OnEnable()
    {
        // The Animator is fetched on every enable, so the trigger calls need the object to have
        // been enabled at least once.
        _animator = GetComponent<Animator>();
    }
    
    
    public void ProduceCoins()
    {
        // base parameters
        double dissolvedIncome = Engine.GameMath.GetCoinsAmountMinionProduce(Index);
		double dissolvedGold = GameManager.Instance.TotalGold;
		// Gold adds a share of itself equal to the income taken as a percentage: with income 10
		// and gold 50, percents is 0.1, the extra is 5 and prod is 15. A stars factor of 2 then
		// makes 30, and double coins makes 60.
		double percents = dissolvedIncome / 100;
        double thatManyPercentsProducePerSecond = percents * dissolvedGold;
		double prod = dissolvedIncome + thatManyPercentsProducePerSecond;  // end produce
		
        prod = Prestige.StarsPrestige.Instance.GetXFactor() * prod;     // stars prestige factor
        
		
        prod = DoubleCoinsProduction.Instance.IsActivated() ? prod * 2.0d: prod;  // double coins activated?
		
        if (DiscoBombManager.Instance.EffectEnabled)  // disco bomb
        {
            prod *= DiscoBombManager.Instance.MulpliplyProfitFactor;
        }
        if (Configuration.SimpleVersion.Instance.Enabled)
        {
            prod *= Upgrades.UpgradePrestige.Instance.GetIncomeFactor();
        }
        if (RoundBooster.RoundBoosterHandler.Instance != null && RoundBooster.RoundBoosterHandler.Instance.CoinsBoosterActivated)
        {
            prod *= 2.0f;
        }
		
        // The manager calls this every 2 s, and also on spawn, merge and LevelUp; each call adds
        // prod to coins and level points.
        _produceCoins = prod;
        GameManager.Instance.AddCoins(prod);
        Levels.LevelsManager.Instance.AddPoints(prod);
        _cell.DisplayCoinsProduce(prod);
        Bounce();
    }


    private void Bounce()
    {
        // A minion being dragged gets no bounce trigger; a MinionAnimationType other than Bounce
        // or Rotate plays nothing.
        if (_isDragging == false)
        {
            switch (RescinsManager.Instance.MinionAnimationType)
            {
                case MinionAnimationType.Bounce:
                    PlayBounceAnimation();
                    break;
                case MinionAnimationType.Rotate:
                    PlayRotateBounceAnimation();
                    break;
            }
        }
    }


    public void SetCell(Cell cell)
    {
        _cell = cell;
    }


    public Cell GetCell()
    {
        return _cell;
    }


    public void PlayRotateAnimation()
    {
        // While this flag is set, both bounce variants are skipped until StopRotateAnimation
        // clears it.
        _isRotateAnimationPlaying = true;
        _animator.SetTrigger("Start");
    }
    
    
    public void StopRotateAnimation()
    {
        _animator.SetTrigger("Stop");
        _isRotateAnimationPlaying = false;
    }


    public void PlayBounceAnimation()
    {
        if (_isRotateAnimationPlaying == false && _animator != null)
        {
            _animator.SetTrigger("Bounce");
        }
    }


    private void PlayRotateBounceAnimation()
    {
        if (_isRotateAnimationPlaying == false)
        {
            _animator.SetTrigger("BounceRotate");
        }
    }


    public double GetProduceCoinsValue()
    {
        return _produceCoins;
    }
}


namespace Engine
{
    /// <summary>
    /// Sits on a cell's number image and passes drag events to the Minion found in cell.Item. It
    /// moves itself under the cell's parent while a drag runs, then back under NumberImage.
    /// </summary>
    public class MinionDraggingHelper : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] private Cell cell;
        private Minion minion;
        
        
        public void OnBeginDrag(PointerEventData eventData)
        {
            if (cell.Item != null)
            {
                minion = cell.Item.GetComponent<Minion>();

                if (minion != null && minion.CanDrag)
                {
                    minion.OnBeginDrag(eventData);

                    if (minion.IsDragging())
                    {
                        // The helper re-parents only when the minion really started a drag,
                        // meaning exactly one touch and CanDrag true.
                        transform.SetParent(cell.transform.parent);
                    }
                }
            }
        }
        
        
        public void OnDrag(PointerEventData eventData)
        {
            if (minion != null)
            {
                minion.OnDrag(eventData);
                // A second finger ends the minion's drag and clears pointerDrag, so this helper's
                // OnEndDrag no longer comes; it goes back to the number image here instead.
                if (eventData.pointerDrag == null)
                {
                    minion = null;
                    transform.SetParent(cell.NumberImage.transform);
                }
            }
        }
        
        
        public void OnEndDrag(PointerEventData eventData)
        {
            if (minion != null)
            {
                minion.OnEndDrag(eventData);
                // Clearing the cached minion means later OnDrag calls pass nothing on until a new
                // OnBeginDrag finds one.
                minion = null;
                transform.SetParent(cell.NumberImage.transform);
            }
        }
    }
}
