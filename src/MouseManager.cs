/*
 * Turns mouse input into play and camera control, taking one branch per frame. Input over UI is
 * ignored. Releasing the left button on a Tile builds the type chosen through ChangeClickedType,
 * and holding the right button shows that tile's details and pans the camera. With neither, the
 * scroll wheel zooms. column, row and the drag fields keep their values between frames.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class MouseManager : MonoBehaviour
{

    public int column;
    public int row;
    public GridInfo grid;
    public bool isDragging = false;
    string TileType;
    public float dragSpeed = 2;
    private Vector3 dragOrigin;
    private Vector3 mousePosition;
    void Update()
    {

        if (EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        // Pressing the right button anchors the pan at the cursor.
        if(Input.GetMouseButtonDown(1))
        {
            dragOrigin = Input.mousePosition;
        }

        Ray raycastRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        var raycastHelper = new Ray2D(raycastRay.origin, Camera.main.ScreenPointToRay(Input.mousePosition).direction);

        if (Input.GetMouseButtonUp(0))
        {
            if (Physics2D.Raycast(raycastHelper.origin, raycastHelper.direction))
            {
                RaycastHit2D hit = Physics2D.Raycast(raycastHelper.origin, raycastHelper.direction);
                    if (hit.transform.tag.Equals("Tile")) {
                        MouseOver_Tile(hit.transform.gameObject);
                    }
            }
        }
        else if(Input.GetMouseButton(1))
        {

            if (Physics2D.Raycast(raycastHelper.origin, raycastHelper.direction))
            {
                RaycastHit2D hit = Physics2D.Raycast(raycastHelper.origin, raycastHelper.direction);
                if (hit.transform.tag.Equals("Tile") && hit.transform.GetComponent<TileProperties>())
                {
                    hit.transform.GetComponent<TileProperties>().SetDisplay();
                }
            }

            // When the cursor has stopped, the anchor moves to it, so panning resumes from where
            // the cursor rested rather than from the press point.
            if(mousePosition == Input.mousePosition)
            {
                dragOrigin = Input.mousePosition;
                return;
            }

            // Each frame the camera moves by the whole offset from dragOrigin, measured in
            // viewport fractions, negated and scaled. A drag of 0.1 screen widths to the right
            // with dragSpeed 2 moves the camera 0.2 units left per frame.
            Vector3 pos = Camera.main.ScreenToViewportPoint(Input.mousePosition - dragOrigin);
            Vector3 moveCourser = new Vector3(-pos.x * dragSpeed, -pos.y * dragSpeed, 0);
            Camera.main.transform.Translate(moveCourser, Space.World);
            Debug.Log(moveCourser);

            mousePosition = Input.mousePosition;
        }
        else
        {
            // A zoom step that would take the size to zero or below is not taken.
            float orthographicSize = Camera.main.orthographicSize + Input.GetAxis("Mouse ScrollWheel") * 0.5f;
            if(orthographicSize <= 0)
            {
                return;
            }

            Camera.main.orthographicSize = orthographicSize;
        }

    }

    public void ChangeClickedType(string tileType)
    {
        TileType = tileType;
    }

    private void MouseOver_Tile(GameObject ourHitObject)
    {
        // Nothing is built until a type has been chosen with ChangeClickedType.
        if(TileType == null)
            { return; }
        TileInfo tileInfo = ourHitObject.GetComponent<TileInfo>();
        column = tileInfo.column;
        row = tileInfo.row;
        grid.ClickedOnTile(ourHitObject, column, row, TileType);
    }

}
