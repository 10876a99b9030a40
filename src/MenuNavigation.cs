/*
 * Moves one highlight object over a grid of UI transforms (rows of cells) using arrow keys or
 * stick and d-pad axes read from the ControlsBase singleton, and can fire a BetterButton on the
 * highlighted cell. Start must run its three setup steps in order: removals are applied and
 * recorded in a skip list, shorter rows are padded with skip entries so every row has the same
 * width for navigation, and then the first cell that is not skipped is chosen. Each Update reads
 * input and steps the row or column index through UpdateRow or UpdateColumn. CheckForValidIndex
 * and GetNextValidIndex then walk past skipped cells or wrap, and Update moves the highlight and
 * records the cell in a short history used as a fallback. Axis input goes through
 * DelayButtonChange coroutines, so a held stick keeps producing steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/***
*** What this script does:
*** MenuNavigation allows you to control the ui menus of your game without a mouse
***
*** RequiredSingletons:
*** ControlsBase
***
***/

[AddComponentMenu("Ixrebex/Utils/UI/MenuNavigation")]
public class MenuNavigation : MonoBehaviour
{
    #region Subclasses
    #region Nested /* NavigationRow */
    /// <summary>
    /// Serializable so rows and their cells can be filled in the Inspector; each entry of columns
    /// is one navigable cell, addressed elsewhere as (row index, column index).
    /// </summary>
    [System.Serializable]
    public class NavigationRow
    {
        public List<Transform> columns = new List<Transform>();
        /*
        * List will hold transforms because we move a highlighter around the UI.
        * For scaleable methods, use GetComponent<Button>()
        */
    }
    /* End of NavigationRow */
    #endregion /* NavigationRow */

    #region Enum /* NavDirection */
    public enum NavDirection
    {
        Vertical,     // Menu will only navigate vertical
        Horizontal,   // Manu will only navigate horizontally
        Both          // Menu will only navigate on both ;)
    }
    /* End of NavDirection */
    #endregion /* NavDirection */

    #region Enum /* PlayerInput */
    public enum PlayerInput
    {
        All,
        Player1,
        Player2,
        Player3,
        Player4
    }
    /* End of PlayerInput */
    #endregion /* PlayerInput */

    #region Nested/Enum /* RemovableObject */
    [System.Serializable]
    public class RemoveableObjects
    {
        [System.Serializable]
        public enum UnityPlatforms
        {
            All            = 0,
            Standalone_All = 1,
            Standalone_Win = 2,
            Standalone_OSX = 3,
            Standalone_Linux = 4,
            Webplayer      = 5,
            iOS            = 6,
            Android        = 7
        }

        public UnityPlatforms uPlatforms    = 0;
        /// <summary>
        /// x holds the row index and y the column index of the cell to remove; both are cast to int
        /// wherever they are used.
        /// </summary>
        public Vector2 btnToRemove          = new Vector2(0, 0);
    }
    /* End of RemovableObject */
    #endregion /* End of RemovableObject */
    #endregion  /* End of Subclasses */

    #region Variables
    /* Public Variables */
    public PlayerInput pInput               = PlayerInput.All;

    /*
    * each list needs transforms because we use one highlighter to indicate the current selection
    * edit highlighter example, add glow, scale up/down, change color, etc
    */
    public List<NavigationRow> rows         = new List<NavigationRow>();

    /* 
    * Choose which direction your game menus use
    * 
    * Vertical mode = navigation will only be vertical (rows)
    * Horizontal mode = navigation will only be horizontal (coluns)
    * Both = navigation will be where ever you need it :)
    *
    * ** Note ** - I recommend using Both for games with only one menu, but in instances where you do have 
    * back buttons that take you to different menus i would use Horizontal if you want to be able to use the top 
    * arrow keys to go back a menu
    */
    public NavDirection direction           = NavDirection.Both;

    /*
    * I would disable wrapping when mixing horizontal and vertical navigation
    * 
    * Wrap = game wraps highlighter when the end of the list is reached (upper buttons from the bottom, or right
    * buttons from the left.
    */
    public bool wrapHighlight               = true;

    /// <summary>
    /// Buttons to hide and skip at Start; SetupRemovableObjects reports an error when this list has
    /// as many entries as the grid has cells.
    /// </summary>
    public List<RemoveableObjects> removable = new List<RemoveableObjects>();

    /// <summary>
    /// The single object moved onto the current cell; MoveHighlight dereferences it without a null
    /// check, so it must be assigned.
    /// </summary>
    public Transform buttonHighlight        = null;

    /* Private Variables */
    private List<Vector2> mSkippedIndex     = new List<Vector2>();
    /// <summary>
    /// Recent cells, oldest first, held to at most four entries once Update trims it;
    /// CheckForValidIndex restores the last entry when a step would land on a skipped cell.
    /// mSkippedIndex just above lists every (row, column) that navigation must avoid: removed
    /// buttons plus the padding cells added by MakeColumnsEqual.
    /// </summary>
    private List<Vector2> mHistory          = new List<Vector2>();

    /// <summary>
    /// True while a DelayButtonChange coroutine has just taken a step; CheckHorizontal and
    /// CheckVertical start no new coroutine until it is cleared.
    /// </summary>
    private bool startedButton = false;
    /// <summary>
    /// Latest stick and d-pad axis values, refreshed in Update only for the axes the current
    /// direction uses; DelayButtonChange reads these fields while it waits, which is how it notices
    /// the input being released.
    /// </summary>
    private float LS_X = 0, LS_Y = 0, DP_X = 0, DP_Y = 0;
    /// <summary>
    /// mRowIndex and mColumnIndex name the highlighted cell; mTotalItems is the cell count summed
    /// in SetupRemovableObjects; mLastColMaxRow is the last in-range row ColumnMax was asked about.
    /// </summary>
    private int mRowIndex = 0, mColumnIndex = 0, mTotalItems = 0, mLastColMaxRow = 0;
    /// <summary>
    /// bGlobalError is set by any setup failure and stops Update from then on; m_canUse backs
    /// canUse.
    /// </summary>
    private bool bGlobalError = false, m_canUse = true;
    /// <summary>
    /// The cell seen in the previous Update; starting at -1 makes the first Update count as a
    /// change, so the starting cell is added to mHistory a second time.
    /// </summary>
    private int mLastRow = -1, mLastCol = -1;
    #endregion /* End of Variables */

    #region Interfaces
    /// <summary>
    /// Setting this to false makes Update return before reading input, and the same flag is passed
    /// with the highlight's GameObject to ObjectManager.Set_Active.
    /// </summary>
    public bool canUse
    {
        get { return m_canUse; }
        set
        {
            m_canUse = value;

            if(buttonHighlight != null)
                ObjectManager.Set_Active(buttonHighlight.gameObject, m_canUse);
        }
    }
    public int buttonPosition
    {
        get { return TableIndex; }
    }
    public int ColumnIndex
    {
        get { return mColumnIndex; }
    }
    public int RowIndex
    {
        get { return mRowIndex; }
    }
    /// <summary>
    /// Flattens the current cell into one number: RowIndex + ColumnIndex + ColumnMax(RowIndex) *
    /// RowIndex equals ColumnIndex + RowIndex * (cells in the current row). For row 2, column 1 in
    /// rows of 4 cells this is 2 + 1 + 3 * 2 = 9. The current row's width stands in for every
    /// earlier row, and a row index outside 0..RowMax() gives -1.
    /// </summary>
    public int TableIndex
    {
        get
        {
            int tmp = 0;
            if (RowIndex >= 0 && RowIndex <= RowMax())
                tmp = RowIndex + ColumnIndex + ColumnMax(RowIndex) * RowIndex;
            else
                tmp = -1;// invalid index

            return tmp;
        }
    }
    #endregion  /* End Of Interfaces */

    #region [MonoBehaviour Functions] /* Start, Update, OnApplicationQuit */
    /// <summary>
    /// The order matters: skip entries from removals and from padding must exist before
    /// SetInitialPosition picks the first cell that is not skipped.
    /// </summary>
    void Start()
    {
        SetupRemovableObjects();
        MakeColumnsEqual();
        SetInitialPosition();
    }
    /// <summary>
    /// Counts every cell, then checks each removal's row and column, hides that button and records
    /// its cell in mSkippedIndex. The count is taken before MakeColumnsEqual runs, so padding cells
    /// are not included. Any failure logs, sets bGlobalError and returns, leaving later removals
    /// unapplied.
    /// </summary>
    private void SetupRemovableObjects()
    {
        // GetTotalItems to skip...
        for(int i = 0; i < rows.Count; ++i)
            mTotalItems += rows[i].columns.Count;

        // Check to see if we have any buttons to remove...
        if(removable.Count == mTotalItems)
        {
            // Only the number of entries is compared with the number of cells; for example, 6
            // entries against 3 rows of 2 cells trips this check.
            Debug.LogError("MenuNavigation: Everything is set to be skipped! You need at least 1 button available!!!");
            bGlobalError = true;
            return;
        }

        // Iterate through removables
        for(int i = 0; i < removable.Count; ++i)
        {
            // Get button info...
            int iRemoveRow  = (int)removable[i].btnToRemove.x; 
            // Calling ColumnMax(iRemoveRow) below also records this row as mLastColMaxRow.
            int iRemoveCol  = (int)removable[i].btnToRemove.y;

            // Iterate..
            if (iRemoveRow > RowMax() || iRemoveRow < 0)
            {
                Debug.LogError("MenuNavigation: Removable Button " + i + " has an invalid row index!!!");
                bGlobalError = true;
                return;
            }

            // The row was range-checked just above, so ColumnMax here reads that row's own width;
            // a row of 3 cells accepts columns 0 to 2.
            if (iRemoveCol > ColumnMax(iRemoveRow) || iRemoveCol < 0)
            {
                Debug.LogError("MenuNavigation: Removable Button " + i + " has an invalid column index!!!");
                bGlobalError = true;
                return;
            }

            GameObject btnToKill = null;
            if (rows[iRemoveRow] != null && rows[iRemoveRow].columns[iRemoveCol] != null)
            {
                btnToKill = rows[iRemoveRow].columns[iRemoveCol].gameObject;
                if (btnToKill != null)
                {
                    // The switch tests the platform value stored on the entry: All, Standalone_All
                    // and Standalone_Win pass false to ObjectManager.Set_Active and skip the cell,
                    // while the other values leave the button navigable.
                    switch (removable[i].uPlatforms)
                    {
                        case RemoveableObjects.UnityPlatforms.All:
                            {
                                ObjectManager.Set_Active(btnToKill, false);
                                mSkippedIndex.Add(removable[i].btnToRemove);
                            }
                            break;

                        case RemoveableObjects.UnityPlatforms.Standalone_All:
                            {
                                ObjectManager.Set_Active(btnToKill, false);
                                mSkippedIndex.Add(removable[i].btnToRemove);
                            }
                            break;

                        case RemoveableObjects.UnityPlatforms.Standalone_Win:
                            {
                                ObjectManager.Set_Active(btnToKill, false);
                                mSkippedIndex.Add(removable[i].btnToRemove);
                            }
                            break;

                        case RemoveableObjects.UnityPlatforms.Standalone_OSX:
                            break;

                        case RemoveableObjects.UnityPlatforms.Standalone_Linux:
                            break;

                        case RemoveableObjects.UnityPlatforms.Webplayer:
                            break;

                        case RemoveableObjects.UnityPlatforms.iOS:
                            break;

                        case RemoveableObjects.UnityPlatforms.Android:
                            break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Hides rObject and skips the cell at index at runtime. The index is checked against the real
    /// row and cell lists, while rObject is taken as given and not compared with the Transform at
    /// that cell. The current selection is not moved here, so Update keeps placing the highlight on
    /// a cell removed while it was highlighted until the next step.
    /// </summary>
    public void AddRemovableObject(GameObject rObject, Vector2 index, RemoveableObjects.UnityPlatforms platform)
    {
        // first check to see if the index is valid...
        if (index.x < 0 || index.x >= rows.Count || rows[(int)index.x] == null || index.y < 0
            || index.y >= rows[(int)index.x].columns.Count || rows[(int)index.x].columns[(int)index.y] == null)
        {
            Debug.LogError("MenuNavigation: The provided index does not exist!");
            return;
        }

        // check to see if we have a valid object
        if (rObject == null)
        {
            Debug.LogError("MenuNavigation: The provided GameObject is null!");
            return;
        }

        // Add to array and hide object.
        RemoveableObjects ro = new RemoveableObjects();
        ro.btnToRemove = index;
        ro.uPlatforms = platform;
        removable.Add(ro);

        ObjectManager.Set_Active(rObject, false);
        mSkippedIndex.Add(index);
    }
    /// <summary>
    /// Undoes AddRemovableObject: every removable entry and every skip entry with this exact (row,
    /// column) is dropped, so a cell listed twice is fully restored, and rObject is passed true to
    /// ObjectManager.Set_Active. Both loops run backwards so RemoveAt does not shift an unvisited
    /// entry into the slot just checked.
    /// </summary>
    public void RemoveRemovableObject(GameObject rObject, Vector2 index)
    {
        // check to see if we have a valid object
        if (rObject == null)
        {
            Debug.LogError("MenuNavigation: The provided GameObject is null!");
            return;
        }

        // Search array for indexes and remove them, from the end so a duplicate is not skipped
        for (int i = removable.Count - 1; i >= 0; --i)
        {
            if (index.x == removable[i].btnToRemove.x)
            {
                if (index.y == removable[i].btnToRemove.y)
                {
                    removable.RemoveAt(i);
                }
            }
        }

        // Show object again.
        ObjectManager.Set_Active(rObject, true);

        // Remove from skip list
        for (int i = mSkippedIndex.Count - 1; i >= 0; --i)
            if (index.x == mSkippedIndex[i].x)
                if (index.y == mSkippedIndex[i].y)
                    mSkippedIndex.RemoveAt(i);
    }
    /// <summary>
    /// Finds the widest row and adds a skip entry for each missing cell of every shorter row,
    /// without adding any Transforms. Rows of 3, 5 and 2 cells give maxCol 5, so (0,3), (0,4),
    /// (2,2), (2,3) and (2,4) are skipped. These entries make a row move pass over a row that has
    /// no cell at the current column.
    /// </summary>
    private void MakeColumnsEqual()
    {
        List<int> totalCols = new List<int>();
        for (int i = 0; i < rows.Count; ++i)
        {
            if (rows[i] != null)
                totalCols.Add(rows[i].columns.Count);
        }
        // After sorting ascending, the last element is the widest row's count; null rows were left
        // out of the list.
        totalCols.Sort();
        // No rows: SetInitialPosition reports it.
        if (totalCols.Count == 0)
            return;

        int maxCol = totalCols[totalCols.Count - 1];
        totalCols.Clear();

        for (int i = 0; i < rows.Count; ++i)
        {
            if (rows[i] != null && rows[i].columns.Count < maxCol)
            {
                int j = rows[i].columns.Count;
                for (int k = j; k < maxCol; ++k)
                {
                    mSkippedIndex.Add(new Vector2(i, k));
                }
            }
        }
    }
    /// <summary>
    /// Stops navigation on an empty grid, a row with no cells, or a null row or cell, logging and
    /// setting bGlobalError. Otherwise it selects the first cell that is not skipped, seeds
    /// mHistory with it and places the highlight.
    /// </summary>
    private void SetInitialPosition()
    {
        // Check for issues...
        if (rows.Count == 0)
        {
            Debug.LogError("MenuNavigation: You have not set any rows! You need at least one row.");
            bGlobalError = true;
            return;
        }

        // This loop does not stop at the first empty row, so the message names the last empty row;
        // null rows are passed over here and caught by the next check.
        bool bError = false;
        int iError = -1;
        for (int i = 0; i < rows.Count; ++i)
            if (rows[i] != null && rows[i].columns.Count == 0)
            {
                bError = true;
                iError = i;
            }

        if (bError)
        {
            Debug.LogError("MenuNavigation: Row " + iError.ToString()
                + " has a column count of zero! You need at least one column in a row.");
            bGlobalError = true;
            return;
        }

        // Scans rows in order and reports only the first null row or null cell it meets.
        bool bIssue = false;
        string sIssue = string.Empty;
        for (int i = 0; i < rows.Count; ++i)
        {
            if(bIssue) break;
            if (rows[i] == null)
            {
                bIssue = true;
                sIssue = "MenuNavigation: Row " + i.ToString() + " is null! Please set it.";
                break;
            }

            for (int j = 0; j < rows[i].columns.Count; ++j)
            {
                if(bIssue) break;
                if (rows[i].columns[j] == null)
                {
                    bIssue = true;
                    sIssue = "MenuNavigation: Row " + i.ToString() + ", Column " + j.ToString() + " is null! Please set it.";
                    break;
                }
            }
        }

        if (bIssue)
        {
            Debug.LogError(sIssue);
            bGlobalError = true;
            return;
        }

        // Check to make sure the intial position is valid
        Vector2 pos = FindFirstValidIndex();
        mRowIndex = (int)pos.x;
        mColumnIndex = (int)pos.y;
        // This entry ensures mHistory is not empty when CheckForValidIndex falls back to its last
        // element.
        mHistory.Add(pos);

        // We're ok too set up the index.
        MoveHighlight(rows[mRowIndex].columns[mColumnIndex]);
    }
    /// <summary>
    /// Looks for a BetterButton on the current cell first, then in its children, and does nothing
    /// when neither has one.
    /// </summary>
    public void InvokeCurrentButton()
    {
        Transform currentButton = rows[mRowIndex].columns[mColumnIndex];
        BetterButton bBtn = currentButton.GetComponent<BetterButton>();

        if (bBtn != null)
        {
            InvokeCurrentButton(bBtn);
        }
        else
        {
            BetterButton bChildBtn = currentButton.GetComponentInChildren<BetterButton>();

            if (bChildBtn != null)
            {
                InvokeCurrentButton(bChildBtn);
            }
        }
    }
    /// <summary>
    /// Also stores btn in mButton; the method is invoked only when the button reports itself
    /// interactable.
    /// </summary>
    public void InvokeCurrentButton(BetterButton btn)
    {
        mButton = btn;
        if (mButton != null && mButton.buttonIsInteractable)
        {
            mButton.InvokeMethod();
        }
    }
    /// <summary>
    /// Uses the same lookup order as InvokeCurrentButton and returns null when neither the cell nor
    /// its children carry a BetterButton.
    /// </summary>
    public BetterButton GetCurrentButton()
    {
        Transform currentButton = rows[mRowIndex].columns[mColumnIndex];
        BetterButton bBtn = currentButton.GetComponent<BetterButton>();

        if (bBtn != null)
        {
            return bBtn;
        }
        else
        {
            BetterButton bChildBtn = currentButton.GetComponentInChildren<BetterButton>();

            if (bChildBtn != null)
            {
                return bChildBtn;
            }
        }
        return null;
    }
    /// <summary>
    /// Each of these two helpers calls GetCurrentButton twice, repeating the component lookup; null
    /// here, or an empty string below, means the cell has no BetterButton.
    /// </summary>
    public MonoBehaviour GetCurrentButtonScript()
    {
        if (GetCurrentButton() != null)
            return GetCurrentButton().scriptWithMethod;
        else
            return null;
    }
    public string GetCurrentButtonMethod()
    {
        if(GetCurrentButton() != null)
            return GetCurrentButton().methodToInvoke;
        else
            return string.Empty;
    }
    /// <summary>
    /// Skips all work after a setup error, while canUse is false, or while any row has no cells.
    /// Otherwise it reads input for the configured direction, moves the highlight onto the current
    /// cell every frame, and records the cell in mHistory when it changed.
    /// </summary>
    void Update()
    {
        // stop updating when the game is doing something else....
        if (bGlobalError || m_canUse == false || rows.Count == 0)
            return;

        // Check for any issues...
        bool noColumns = false;
        for (int i = 0; i < rows.Count; ++i)
            if (rows[i] != null && rows[i].columns.Count == 0)
                noColumns = true;

        if (noColumns)
            return;

        // Switch to direction
        switch (direction)
        {
            // In Vertical mode the up and down keys and the Y axes step the column index inside
            // the current row and leave the row index alone; up decreases the index.
            case NavDirection.Vertical:
                {
                    LS_Y = Get_LS_Y();
                    DP_Y = Get_DP_Y();
                    CheckVertical();
                    if (Input.GetKeyDown(KeyCode.UpArrow)) UpdateColumn(true);
                    if (Input.GetKeyDown(KeyCode.DownArrow)) UpdateColumn(false);
                }
                break;

            // Left decreases the column index and right increases it; only the X axes are
            // refreshed in this mode.
            case NavDirection.Horizontal:
                {
                    LS_X = Get_LS_X();
                    DP_X = Get_DP_X();
                    CheckHorizontal();
                    if (Input.GetKeyDown(KeyCode.LeftArrow)) UpdateColumn(true);
                    if (Input.GetKeyDown(KeyCode.RightArrow)) UpdateColumn(false);
                }
                break;

            // Up and down move between rows, with up decreasing the row index, and left and right
            // move within the row. CheckVertical runs first, so if it starts a coroutine,
            // CheckHorizontal sees startedButton and returns.
            case NavDirection.Both:
                {
                    LS_X = Get_LS_X();
                    LS_Y = Get_LS_Y();
                    DP_X = Get_DP_X();
                    DP_Y = Get_DP_Y();
                    CheckVertical();
                    CheckHorizontal();

                    if (Input.GetKeyDown(KeyCode.UpArrow)) UpdateRow(true);
                    if (Input.GetKeyDown(KeyCode.DownArrow)) UpdateRow(false);
                    if (Input.GetKeyDown(KeyCode.LeftArrow)) UpdateColumn(true);
                    if (Input.GetKeyDown(KeyCode.RightArrow)) UpdateColumn(false);
                }
                break;
        }

        // Runs every frame so the highlight follows index changes made by the coroutines, by Reset
        // and by setup.
        MoveHighlight(rows[mRowIndex].columns[mColumnIndex]);

        if (mRowIndex != mLastRow || mColumnIndex != mLastCol)
        {
            // Trimming before adding keeps at most four entries: with 4 stored, one is removed and
            // one is added.
            if (mHistory.Count > 3)
                mHistory.RemoveAt(0);

            mHistory.Add(new Vector2(mRowIndex, mColumnIndex));
        }

        mLastRow = mRowIndex;
        mLastCol = mColumnIndex;
    }
    /// <summary>
    /// An axis past 0.9 (right) starts DelayButtonChange(true), and one past -0.9 (left) starts
    /// DelayButtonChange(false); while startedButton is set the method returns at once.
    /// </summary>
    private void CheckHorizontal()
    {
        if (LS_X >= 0.9f || DP_X >= 0.9f)
        {
            if (startedButton) return;
            StartCoroutine(DelayButtonChange(true));
        }

        if (LS_X <= -0.9f || DP_X <= -0.9f)
        {
            if (startedButton) return;
            StartCoroutine(DelayButtonChange(false));
        }
    }
    /// <summary>
    /// Uses the same thresholds on Y: up (positive) passes true and down passes false.
    /// </summary>
    private void CheckVertical()
    {
        if (LS_Y >= 0.9f || DP_Y >= 0.9f)
        {
            if (startedButton) return;
            StartCoroutine(DelayButtonChange(true));
        }

        if (LS_Y <= -0.9f || DP_Y <= -0.9f)
        {
            if (startedButton) return;
            StartCoroutine(DelayButtonChange(false));
        }
    }

    void OnApplicationQuit() { mHistory.Clear(); mSkippedIndex.Clear(); }
    #endregion  /* End of [MonoBehaviour Functions] */

    #region Public Functions
    /// <summary>
    /// Places buttonHighlight at the target's world position but 0.01 lower on z; a null target
    /// leaves the highlight where it is.
    /// </summary>
    public void MoveHighlight(Transform location)
    {
        if (location == null)
            return;

        // Offset Transform a little
        Vector3 moveTo = new Vector3(location.position.x, location.position.y, location.position.z - 0.01f);

        // move the highlight to the new location
        buttonHighlight.position = moveTo;
    }
    /// <summary>
    /// Takes one step for an axis that has just passed the threshold, then waits while it stays
    /// held. decrease is true for a positive axis: Vertical hands it straight to UpdateColumn, and
    /// Horizontal inverts it so right increases the column. startedButton is cleared after each 0.1
    /// s wait, which lets the Check methods start another coroutine while the axis is still held.
    /// </summary>
    public IEnumerator DelayButtonChange(bool decrease)
    {
        startedButton = true;        
        switch (direction)
        {
            case NavDirection.Vertical:
                {
                    // Move to next row
                    UpdateColumn(decrease);

                    // wait for release
                    while (decrease ? LS_Y >= 0.9f || DP_Y >= 0.9f : LS_Y <= -0.9f || DP_Y <= -0.9f)
                    {
                        // The condition reads LS_Y and DP_Y, which Update keeps refreshing, so the
                        // loop ends within 0.1 s of the axis dropping back inside the threshold.
                        yield return new WaitForSeconds(0.1f);
                        startedButton = false;
                    }
                }
                break;

            case NavDirection.Horizontal:
                {
                    // Move to next row
                    UpdateColumn(!decrease);

                    // wait for release
                    while (decrease ? LS_X >= 0.9f || DP_X >= 0.9f : LS_X <= -0.9f || DP_X <= -0.9f)
                    {
                        yield return new WaitForSeconds(0.1f);
                        startedButton = false;
                    }
                }
                break;

            // In Both mode the coroutine itself steps every 0.1 s while held. A positive call
            // raises the column index while X stays positive, then lowers the row index while Y
            // stays positive; a negative call mirrors this. The horizontal loop finishes before
            // the vertical one starts.
            case NavDirection.Both:
                {
                    // Move to next row/column
                    if (decrease)
                    {
                        while (LS_X >= 0.9f || DP_X >= 0.9f)
                        {
                            UpdateColumn(
                            !decrease
                            );
                            yield return new WaitForSeconds(0.1f);
                            startedButton = false;
                        }
                        while (LS_Y >= 0.9f || DP_Y >= 0.9f)
                        {
                            UpdateRow(
                            decrease
                            );
                            yield return new WaitForSeconds(0.1f);
                            startedButton = false;
                        }
                    }
                    else
                    {
                        while (LS_X <= -0.9f || DP_X <= -0.9f)
                        {
                            UpdateColumn(
                            !decrease
                            );
                            yield return new WaitForSeconds(0.1f);
                            startedButton = false;
                        }

                        while (LS_Y <= -0.9f || DP_Y <= -0.9f)
                        {
                            UpdateRow(
                            decrease
                            );
                            yield return new WaitForSeconds(0.1f);
                            startedButton = false;
                        }
                    }
                }
                break;
        }
    }

    /* Navigation */
    private void UpdateRow(bool decrease)
    {
        // UpdateRow and UpdateColumn move the index one step, possibly to -1 or one past the end,
        // and leave range, skip and wrap handling to CheckForValidIndex.
        if (decrease)
        {
            mRowIndex--;
            CheckForValidIndex(false, decrease);
        }
        else
        {
            mRowIndex++;
            CheckForValidIndex(false, decrease);
        }
    }
    private void UpdateColumn(bool decrease)
    {
        if (decrease)
        {
            mColumnIndex--;
            CheckForValidIndex(true, decrease);
        }
        else
        {
            mColumnIndex++;
            CheckForValidIndex(true, decrease);
        }
    }

    /// <summary>
    /// Settles the index that UpdateRow or UpdateColumn has just stepped. With an empty skip list
    /// it makes one GetNextValidIndex call. Otherwise it makes one call per skip entry, each
    /// starting from the cell the previous call chose and passing skipped as true when that cell
    /// equals the entry. Only the stepped coordinate is taken from each result, and if the final
    /// cell is still skipped, the last mHistory entry is restored.
    /// </summary>
    private void CheckForValidIndex(bool column, bool decrease)
    {
        int cI = mColumnIndex, rI = mRowIndex;
        Vector2 value = new Vector2(0,0);

        // Check to see if the current column is a bad index...
        if (mSkippedIndex.Count > 0)
        {
            // Rows of 4, 2 and 4 cells pad row 1 with (1,2) and (1,3). Stepping down from (0,3)
            // gives (1,3); against the first entry GetNextValidIndex scans row 1 and then row 2
            // and returns (2,3), and against the second entry it returns (2,3) again, so the
            // highlight lands on (2,3).
            for (int i = 0; i < mSkippedIndex.Count; ++i)
            {
                if (rI == mSkippedIndex[i].x)
                {
                    if (cI == mSkippedIndex[i].y)
                    {
                        if (column)
                        {
                            value = GetNextValidIndex(true, column, decrease, rI, cI);
                            cI = (int)value.y;
                        }
                        else
                        {
                            value = GetNextValidIndex(true, column, decrease, rI, cI);
                            rI = (int)value.x;
                        }
                        continue;
                    }
                }
                    
                    if (column)
                    {
                        value = GetNextValidIndex(false, column, decrease, rI, cI);
                        cI = (int)value.y;
                    }
                    else
                    {
                        value = GetNextValidIndex(false, column, decrease, rI, cI);
                        rI = (int)value.x;
                    }
            }
        }
        else
        {
            if (column)
            {
                value = GetNextValidIndex(false, column, decrease, rI, cI);
                cI = (int)value.y;
            }
            else
            {
                value = GetNextValidIndex(false, column, decrease, rI, cI);
                rI = (int)value.x;
            }
        }

        // mHistory holds the last cell Update recorded, so a blocked step puts the selection back
        // where it was before this frame's moves.
        if (IsBadIndex(rI, cI))
        {
            // Reset to last History Index that worked...
            int index = mHistory.Count - 1;
            rI = (int)mHistory[index].x;
            cI = (int)mHistory[index].y;
        }


        mColumnIndex = cI;
        mRowIndex = rI;
    }
    /// <summary>
    /// Scans from (iRow, iCol) along one axis for a cell not in mSkippedIndex. column picks the
    /// axis and decrease the direction. skipped marks the start cell as a skip entry, which makes
    /// the wrap test fire at the edge cell rather than only past it. Without wrap, reaching the
    /// edge returns the cell one step back toward where the move began.
    /// </summary>
    private Vector2 GetNextValidIndex(bool skipped, bool column, bool decrease, int iRow, int iCol)
    {
        // tmp starts at (0,0), and that is what comes back when no branch sets it, for example
        // when a scan loop never starts or runs past the end of the list.
        Vector2 tmp = new Vector2(0, 0);
        bool bExit = false, bLimitColumn = false;

        // With wrap on and 4 cells, stepping left from column 0 gives iCol -1; since the cell is
        // not skipped, iCol becomes ColumnMax = 3, and column 3 is returned if it is not skipped.
        if (column && decrease)
        {
            if (skipped && wrapHighlight && iCol <= 0)
                iCol = ColumnMax(iRow);
            else if (!skipped && wrapHighlight && iCol < 0)
                iCol = ColumnMax(iRow);

            for (int i = iCol; i >= 0; --i)
            {
                if (bExit) break;
                // After a wrap the loop's --i has already run, so i is set back to ColumnMax here
                // to resume the scan at the last cell.
                if (bLimitColumn)
                {
                    i = ColumnMax(iRow);
                    bLimitColumn = false;
                }

                if (!IsBadIndex(iRow, i))
                {
                    tmp = new Vector2(iRow, i);
                    bExit = true;
                    break;
                }

                // Without wrap, column 0 was reached with nothing usable, so iCol + 1 is returned,
                // one cell back toward the old position.
                if (i <= 0 && !wrapHighlight)
                {
                    tmp = new Vector2(iRow, (iCol + 1));
                    bExit = true;
                    break;
                }
                else if (i <= 0 && wrapHighlight)
                {
                    bLimitColumn = true;
                    i = ColumnMax(iRow);
                }
            }
        }
        else if (column && !decrease)
        {
            // Without wrap and past the end, iCol is clamped to the last cell; with 4 cells, iCol
            // 4 becomes 3.
            if (skipped && wrapHighlight && iCol >= ColumnMax(iRow))
                iCol = 0;
            else if (!skipped && wrapHighlight && iCol > ColumnMax(iRow))
                iCol = 0;
            else if (!skipped && !wrapHighlight && iCol > ColumnMax(iRow))
                iCol = ColumnMax(iRow);


            for (int i = iCol; i < rows[iRow].columns.Count; ++i)
            {
                if (bExit) break;
                if (bLimitColumn)
                {
                    i = 0;
                    bLimitColumn = false;
                }

                if (!IsBadIndex(iRow, i))
                {
                    tmp = new Vector2(iRow, i);
                    bExit = true;
                    break;
                }

                // Without wrap, the last cell was reached with nothing usable, so the cell before
                // iCol is returned.
                if(i >= ColumnMax(iRow) && !wrapHighlight)
                {
                    tmp = new Vector2(iRow, (iCol - 1));
                    bExit = true;
                    break;
                }
                else if (i >= ColumnMax(iRow) && wrapHighlight)
                {
                    bLimitColumn = true;
                }
            }
        }
        else if (!column && decrease)
        {
            // Row moves mirror the column branches, using RowMax and testing (i, iCol), so padding
            // entries from MakeColumnsEqual count as unusable cells.
            if (skipped && wrapHighlight && iRow <= 0)
                iRow = RowMax();
            else if (!skipped && wrapHighlight && iRow < 0)
                iRow = RowMax();

            for (int i = iRow; i >= 0; --i)
            {
                if (bExit) break;
                if (bLimitColumn)
                {
                    i = RowMax();
                    bLimitColumn = false;
                }

                if (!IsBadIndex(i, iCol))
                {
                    tmp = new Vector2(i, iCol);
                    bExit = true;
                    break;
                }

                if (i <= 0 && !wrapHighlight)
                {
                    tmp = new Vector2((iRow + 1), iCol);
                    bExit = true;
                    break;
                }
                else if (i <= 0 && wrapHighlight)
                {
                    bLimitColumn = true;
                    i = RowMax();
                }
            }
        }
        else if (!column && !decrease)
        {
            // Stepping down past the last row wraps to row 0, or without wrap clamps to RowMax().
            if (skipped && wrapHighlight && iRow >= RowMax())
                iRow = 0;
            else if (!skipped && wrapHighlight && iRow > RowMax())
                iRow = 0;
            else if (!skipped && !wrapHighlight && iRow > RowMax())
                iRow = RowMax();

            for (int i = iRow; i < rows.Count; ++i)
            {
                if (bExit) break;
                if (bLimitColumn)
                {
                    i = 0;
                    bLimitColumn = false;
                }

                if (!IsBadIndex(i, iCol))
                {
                    tmp = new Vector2(i, iCol);
                    bExit = true;
                    break;
                }

                if (i >= RowMax() && !wrapHighlight)
                {
                    tmp = new Vector2((iRow - 1), iCol);
                    bExit = true;
                    break;
                }
                else if (i >= RowMax() && wrapHighlight)
                {
                    bLimitColumn = true;
                }
            }
        }
        return tmp;
    }
    private bool IsBadIndex(int row, int column)
    {
        Vector2 index = new Vector2(row, column);
        return IsBadIndex(index);
    }
    /// <summary>
    /// A cell is bad only if it appears in mSkippedIndex, and no range is checked; the whole list
    /// is scanned on every call.
    /// </summary>
    private bool IsBadIndex(Vector2 index)
    {
        bool bBad = false;

        for (int i = 0; i < mSkippedIndex.Count; ++i)
        {
            if (index.x == mSkippedIndex[i].x)
            {
                if (index.y == mSkippedIndex[i].y)
                {
                    bBad = true;
                }
            }
        }

        return bBad;
    }
    /// <summary>
    /// Searches row by row for the first cell not in mSkippedIndex; if every cell is skipped it
    /// returns (0,0).
    /// </summary>
    private Vector2 FindFirstValidIndex()
    {
        Vector2 value = new Vector2(0, 0);
        bool bExit = false;

        for (int i = 0; i < rows.Count; ++i )
        {
            if (bExit) break;

            for (int j = 0; j < rows[i].columns.Count; ++j)
            {
                if (!IsBadIndex(i, j))
                {
                    value = new Vector2(i, j);
                    bExit = true;
                    break;
                }
            }
        }
        return value;
    }
    /// <summary>
    /// Unity also calls a parameterless Reset when the component is reset or first added in the
    /// editor. Both overloads only write indices: no skip check is made, and the highlight moves on
    /// the next Update.
    /// </summary>
    public void Reset() { Reset(true); }
    public void Reset(bool resetBoth)
    {
        mColumnIndex = 0;
        if (resetBoth)
            mRowIndex = 0;
    }
    #endregion  /* End of Public Functions */

    #region Private Functions
    /* Helper Functions */
    private int ColumnMax(int rowIndex)
    {
        // Gives the last valid column of a row. For a row outside 0..RowMax() it answers with the
        // width of the last in-range row it was asked about, starting from row 0; after
        // ColumnMax(2) on a 5-cell row, ColumnMax(-1) returns 4.
        if (rowIndex < 0 || rowIndex > RowMax())
        {
            return rows[mLastColMaxRow].columns.Count - 1;
        }

        mLastColMaxRow = rowIndex;
        return rows[rowIndex].columns.Count - 1;
    }
    /// <summary>
    /// The last valid row index, which is -1 when rows is empty.
    /// </summary>
    private int RowMax()
    {
        return rows.Count - 1;
    }

    /* Input */
    private BetterButton mButton            = null;
    /// <summary>
    /// The four axis readers use the ControlsBase singleton's combined input for All and the
    /// matching player's input otherwise; the Check methods and DelayButtonChange compare the value
    /// with ±0.9.
    /// </summary>
    private float Get_LS_X()
    {
        float x = 0;
        switch (pInput)
        {
            case PlayerInput.All:
                x = Singleton<ControlsBase>.Instance.LS_X();
                break;
            case PlayerInput.Player1:
                x = Singleton<ControlsBase>.Instance.player1.LS_X();
                break;
            case PlayerInput.Player2:
                x = Singleton<ControlsBase>.Instance.player2.LS_X();
                break;
            case PlayerInput.Player3:
                x = Singleton<ControlsBase>.Instance.player3.LS_X();
                break;
            case PlayerInput.Player4:
                x = Singleton<ControlsBase>.Instance.player4.LS_X();
                break;
        }
        return x;
    }
    private float Get_LS_Y()
    {
        float y = 0;
        switch (pInput)
        {
            case PlayerInput.All:
                y = Singleton<ControlsBase>.Instance.LS_Y();
                break;
            case PlayerInput.Player1:
                y = Singleton<ControlsBase>.Instance.player1.LS_Y();
                break;
            case PlayerInput.Player2:
                y = Singleton<ControlsBase>.Instance.player2.LS_Y();
                break;
            case PlayerInput.Player3:
                y = Singleton<ControlsBase>.Instance.player3.LS_Y();
                break;
            case PlayerInput.Player4:
                y = Singleton<ControlsBase>.Instance.player4.LS_Y();
                break;
        }
        return y;
    }
    private float Get_DP_X()
    {
        float x = 0;
        switch (pInput)
        {
            case PlayerInput.All:
                x = Singleton<ControlsBase>.Instance.DP_X();
                break;
            case PlayerInput.Player1:
                x = Singleton<ControlsBase>.Instance.player1.DP_X();
                break;
            case PlayerInput.Player2:
                x = Singleton<ControlsBase>.Instance.player2.DP_X();
                break;
            case PlayerInput.Player3:
                x = Singleton<ControlsBase>.Instance.player3.DP_X();
                break;
            case PlayerInput.Player4:
                x = Singleton<ControlsBase>.Instance.player4.DP_X();
                break;
        }
        return x;
    }
    private float Get_DP_Y()
    {
        float y = 0;
        switch (pInput)
        {
            case PlayerInput.All:
                y = Singleton<ControlsBase>.Instance.DP_Y();
                break;
            case PlayerInput.Player1:
                y = Singleton<ControlsBase>.Instance.player1.DP_Y();
                break;
            case PlayerInput.Player2:
                y = Singleton<ControlsBase>.Instance.player2.DP_Y();
                break;
            case PlayerInput.Player3:
                y = Singleton<ControlsBase>.Instance.player3.DP_Y();
                break;
            case PlayerInput.Player4:
                y = Singleton<ControlsBase>.Instance.player4.DP_Y();
                break;
        }
        return y;
    }
    #endregion  /* End of Private Functions */
}
