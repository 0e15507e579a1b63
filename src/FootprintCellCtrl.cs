/*
 * Counts trigger colliders overlapping a footprint cell. IsBlocked holds while the count is above
 * zero, and the linked view is tinted blocked on each enter and open when the last overlap exits.
 */
using UnityEngine;

public class FootprintCellCtrl : MonoBehaviour
{
    [SerializeField]
    FootprintCellView m_cellView;

    void OnEnable()
    {
        IsBlocked = false;
    }

    void Start()
    {

    }

    ushort m_collisionCount;
    public bool IsBlocked { get; protected set; }
    void OnTriggerEnter2D(Collider2D collider)
    {
        IsBlocked = (m_collisionCount+=1) > 0;

        if (IsBlocked)
        {
            BlockCell();
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        IsBlocked = (m_collisionCount-=1) > 0;

        if (!IsBlocked)
        {
            OpenCell();
        }
    }

    void BlockCell()
    {
        if (m_cellView != null)
            m_cellView.SetBlocked();
    }

    void OpenCell()
    {
        if (m_cellView != null)
            m_cellView.SetOpen();
    }
}
