using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A list paged one item at a time: its content (GetChild(0).GetChild(0)) holds the items side by
/// side, pageWidth apart. A press starts a drag; the release snaps by the dragged distance.
/// </summary>
public class ScrollSnap : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField] private float pageWidth = 200f;
    private int pageCount;
    private int page;

    public event Action OnStartDrag;
    public event Action<int> OnFinishSnap;

    public void InitPages(int count)
    {
        pageCount = count;
    }

    public void SetPagePosition(int page)
    {
        this.page = page;
        transform.GetChild(0).GetChild(0).localPosition = new Vector3(-page * pageWidth, 0, 0);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        OnStartDrag?.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        int dragged = Mathf.RoundToInt((eventData.position.x - eventData.pressPosition.x) / pageWidth);
        SetPagePosition(Mathf.Clamp(page - dragged, 0, pageCount - 1));
        OnFinishSnap?.Invoke(page);
    }
}
