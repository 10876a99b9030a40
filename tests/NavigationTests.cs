/*
 * Tests MenuNavigation on synthetic grids of empty objects. Grid builds the navigation object
 * inactive, so its setup only runs once Started activates it and waits a frame; this gives a test
 * the chance to alter rows or removables first. Each button is named "row,column" and placed at x
 * = column, y = -row, so highlight positions map back to cells. Moves presses each key, waits 6
 * frames so the next press counts as a new move, and returns the resulting row,column after each
 * press, separated by spaces.
 */
using UnityEngine;
using Xunit;
using Platform = MenuNavigation.RemoveableObjects.UnityPlatforms;

public class NavigationTests : World
{
    /// <summary>
    /// A grid of buttons named "row,column"; the navigation starts unless told not to.
    /// </summary>
    MenuNavigation Grid(bool wrap, int[] columns, params (int row, int column, Platform platform)[] removed)
    {
        // Boots only once per test, since one test may build several grids.
        if (Find("_GameManager") == null)
            Boot();
        GameObject go = new GameObject("Nav");
        // An inactive object defers the component's setup until activation, after the rows and
        // removables are filled in.
        go.SetActive(false);
        MenuNavigation nav = go.AddComponent<MenuNavigation>();
        nav.wrapHighlight = wrap;
        nav.buttonHighlight = new GameObject("Highlight").transform;
        for (int r = 0; r < columns.Length; r++)
        {
            MenuNavigation.NavigationRow row = new MenuNavigation.NavigationRow();
            for (int c = 0; c < columns[r]; c++)
            {
                GameObject button = new GameObject(r + "," + c);
                button.transform.position = new Vector3(c, -r, 0);
                row.columns.Add(button.transform);
            }
            nav.rows.Add(row);
        }
        foreach ((int row, int column, Platform platform) in removed)
            nav.removable.Add(new MenuNavigation.RemoveableObjects { btnToRemove = new Vector2(row, column), uPlatforms = platform });
        return nav;
    }

    MenuNavigation Started(MenuNavigation nav)
    {
        nav.gameObject.SetActive(true);
        Run("wait 1");
        return nav;
    }

    /// <summary>
    /// The cell after each key, a stick move each 0.1 s.
    /// </summary>
    string Moves(MenuNavigation nav, string keys)
    {
        string cells = string.Empty;
        foreach (char key in keys)
        {
            Run(key.ToString(), "wait 6");
            cells += " " + nav.RowIndex + "," + nav.ColumnIndex;
        }
        return cells.Trim();
    }

    [Fact]
    public void RemovablesForThisPlatformAreHiddenAndSkipped()
    {
        // Cell 0,1, removed on all platforms, is gone, while the Standalone_OSX-only removal of
        // 0,2 does not apply here. From 0,0, D goes to 0,2 and then 0,3, and the highlight lands
        // on 0,3.
        MenuNavigation nav = Started(Grid(true, new[] { 4 }, (0, 1, Platform.All), (0, 2, Platform.Standalone_OSX)));
        Assert.Null(Find("0,1"));
        Assert.NotNull(Find("0,2"));
        Assert.Equal("0,2 0,3", Moves(nav, "DD"));
        Assert.Equal(Find("0,3").transform.position.x, nav.buttonHighlight.position.x);
    }

    [Fact]
    public void ShortRowsArePaddedWithSkippedCells()
    {
        MenuNavigation nav = Started(Grid(true, new[] { 3, 1 }));
        // Row 1 has one button, so its columns 1 and 2 are padded as skipped. From 0,2, S and W
        // both find nothing usable and stay put. Later, from 1,0, D passes the padding and wraps
        // back to 1,0.
        Assert.Equal("0,1 0,2 0,2 0,2", Moves(nav, "DDSW"));
        Assert.Equal("0,1 0,0 1,0 1,0", Moves(nav, "AASD"));
    }

    [Fact]
    public void MovesPassSkippedCellsAndWrapOnlyWhenAllowed()
    {
        MenuNavigation wrap = Started(Grid(true, new[] { 4 }, (0, 2, Platform.All)));
        // With wrapping on and 0,2 removed, D goes 0,1, then jumps the gap to 0,3 and wraps to
        // 0,0; A wraps to 0,3 and then skips the gap to 0,1.
        Assert.Equal("0,1 0,3 0,0 0,3 0,1", Moves(wrap, "DDDAA"));
        wrap.gameObject.SetActive(false);

        // With wrapping off, W at the top stays at 0,0, and S stops at row 2 because row 3 is
        // removed.
        MenuNavigation stop = Started(Grid(false, new[] { 1, 1, 1, 1 }, (3, 0, Platform.All)));
        Assert.Equal("0,0 1,0 2,0 2,0", Moves(stop, "WSSS"));
    }

    [Fact]
    public void AMoveWithNoUsableCellFallsBackToHistoryAndResetGoesHome()
    {
        MenuNavigation nav = Started(Grid(true, new[] { 2, 2 }));
        Assert.Equal("1,0 1,1", Moves(nav, "SD"));
        // Reset(false) puts the selection on 1,0 and moves the highlight there by the next frame;
        // Reset() returns to row 0 at once.
        nav.Reset(false);
        Run("wait 1");
        Assert.Equal("1,0", nav.RowIndex + "," + nav.ColumnIndex);
        Assert.Equal(Find("1,0").transform.position.y, nav.buttonHighlight.position.y);
        nav.Reset();
        Assert.Equal(0, nav.RowIndex);

        Assert.Equal("0,1", Moves(nav, "D"));
        // Removing both row-0 cells at run time leaves D with no usable target, so the selection
        // stays on 0,1.
        nav.AddRemovableObject(Find("0,0"), new Vector2(0, 0), Platform.All);
        nav.AddRemovableObject(Find("0,1"), new Vector2(0, 1), Platform.All);
        Assert.Equal("0,1", Moves(nav, "D"));
    }

    [Fact]
    public void SetupErrorsStopTheNavigation()
    {
        // With every cell removed, an error is logged and D does not move the selection.
        MenuNavigation all = Started(Grid(true, new[] { 2 }, (0, 0, Platform.All), (0, 1, Platform.All)));
        ExpectError("MenuNavigation: Everything is set to be skipped!");
        Assert.Equal("0,0", Moves(all, "D"));

        Started(Grid(true, new[] { 2, 0 }));
        ExpectError("MenuNavigation: Row 1 has a column count of zero!");

        // The null slot must be set before Started, because the check runs when the object
        // activates.
        MenuNavigation hole = Grid(true, new[] { 2 });
        hole.rows[0].columns[1] = null;
        Started(hole);
        ExpectError("MenuNavigation: Row 0, Column 1 is null!");
    }
}
