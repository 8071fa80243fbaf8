/*
 * Pages a horizontally scrolling panel by mouse drag, 800 units per page, with page n at local x
 * of -800 × n and endType limiting it to pages 0 and 1. Update follows the drag and picks a target
 * page on release from the total drag since the press. It then steps toward that target each frame
 * and refreshes the page indicators. SetPages jumps to a page directly.
 */
using UnityEngine;

public class SnapScrollRect : MonoBehaviour
{

    public Transform indicatorRoot;
	// Update is called once per frame
	void Update ()
	{

	    if (Input.GetMouseButtonDown(0))
	    {
	        startpoint = Input.mousePosition;
            curpoint = Input.mousePosition;
	    }
        if (Input.GetMouseButton(0))
        {
            float unitChange = Input.mousePosition.x - curpoint.x;
            curpoint = Input.mousePosition;
            // While dragging, the first page moves only while x stays below 0, the last page only
            // while x stays at or above -800 × endType, and middle pages move freely.
            if (curType == 0 && transform.localPosition.x + unitChange < 0)
            {
                transform.localPosition += Vector3.right * unitChange;
            }
            else if (curType == endType && transform.localPosition.x + unitChange >= -800*endType)
            {
                transform.localPosition += Vector3.right * unitChange;
            }
            else if (curType != startType && curType != endType)
            {
                transform.localPosition += Vector3.right * unitChange;
            }
            cha = unitChange;
        }
	    if (Input.GetMouseButtonUp(0))
	    {
	        float unitChange = Input.mousePosition.x - startpoint.x;

	        // A leftward drag of more than 20 units moves forward a page, and a rightward drag of
	        // more than 20 moves back. On an end page, a shorter drag leaves endpoint as it was,
	        // so the panel returns to its current page.
	        if (unitChange < -20 && curType != endType)
	        {
	            curType += 1;
	            Vector3 pos = transform.localPosition;
	            pos.x = -800*(curType);
	            endpoint = pos;
	        }
            else if (unitChange > 20 && curType != startType)
	        {
	            curType -= 1;
	            Vector3 pos = transform.localPosition;
	            pos.x = -800*(curType);
	            endpoint = pos;
	        }
	        else if (curType != startType && curType != endType)
	        {
	            if (unitChange > 20)
	            {
	                curType--;
	            }
	            else if (unitChange < -20)
	            {
	                curType++;
	            }
	            Vector3 pos = transform.localPosition;
	            pos.x = 800 * (curType);
	            endpoint = pos;
	        }
            isend = true;
        }
	    if (isend)
	    {
	        // The step size is the last drag delta, at least 20 units per frame. With endpoint
	        // -800, x at -650 and a step of 20, seven steps reach -790 and the next frame snaps to
	        // -800.
	        if (cha < 20)
	        {
	            cha = 20;
	        }
	        if ((endpoint.x - transform.localPosition.x) < cha && (endpoint.x - transform.localPosition.x) > -cha)
	        {
	            transform.localPosition = endpoint;
	            isend = false;
	        }
	        else
	        {
	            if (endpoint.x > transform.localPosition.x)
	            {
	                transform.localPosition += Vector3.right*cha;
	            }
	            else
	            {
                    transform.localPosition -= Vector3.right*cha;
	            }
	        }
	        ShowIndicators();
	    }
	}
    
    void ShowIndicators()
    {
        for (int  i = 0; i < indicatorRoot.childCount; i++)
        {
            if (i == curType)
            {
                indicatorRoot.GetChild(i).transform.Find("Active").gameObject.SetActive(true);
            }
            else
            {
                indicatorRoot.GetChild(i).transform.Find("Active").gameObject.SetActive(false);
            }
        }
    }
    
    private Vector3 startpoint = Vector3.zero;
    private Vector3 endpoint = Vector3.zero;
    private Vector3 curpoint = Vector3.zero;

    private int endType = 1;
    public int startType = 0;
    private int curType = 0;
    private bool isend = false;
    void Awake()
    {
        curType = startType;
    }

    private float cha = 0;
    public void SetPages(int pages)
    {
        // SetPages(1) puts x at -800 and sets endpoint there, so a later short drag snaps back to
        // that page.
        transform.localPosition = -Vector3.right*800*pages;
        curType = pages;
        endpoint = -Vector3.right * 800 * pages;
        ShowIndicators();
    }
}
