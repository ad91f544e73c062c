using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Rules of the UI layer under the designer screen: list picking and keys, drag-and-drop reorder,
/// numeric filtering, language change and window keys.
/// </summary>
public class UiTests : Host
{
	void Start()
	{
		BuildDesigner();
		Frames(5);
	}

	/// <summary>Input lines, then frames until they are all applied and a few more.</summary>
	void Run(params string[] lines)
	{
		Run(FramesFor(10, 8, lines), lines);
	}

	/// <summary>
	/// A design of n frames side by side, each with a move step, opened as a file; the screen
	/// lists it (object list in Assembly, step list in History).
	/// </summary>
	void Design(int n)
	{
		string objects = "";
		for (int i = 0; i < n; i++)
			objects += "<object position=\"(" + (i * 10) + ", 0, 0)\" rotation=\"(0, 0, 0, 1)\" type=\"part\" category=\"Frame\" key=\"FRAME_1x3\" guid=\"" + i + "\">"
				+ "<event index=\"" + i + "\" viewPos=\"(0, 0, -100)\" viewLookAtPos=\"(0, 0, 0)\" type=\"move\" startPos=\"(" + (i * 10) + ", 40, 0)\" startRot=\"(0, 0, 0, 1)\" endPos=\"(" + (i * 10) + ", 0, 0)\" endRot=\"(0, 0, 0, 1)\" /></object>";
		string file = Path.Combine(temp, "frames.dgn");
		File.WriteAllText(file, "<Robot><General name=\"F\" author=\"A\" desc=\"\" eventNum=\"" + n + "\"><View position=\"(0, 0, -100)\" target=\"(0, 0, 0)\" /></General><Objects>" + objects + "</Objects></Robot>");
		// The open the dialog's OK starts (a failed load at the start must not block it).
		main.gameObject.SendMessage("OpenFile", file);
		Frames(30);
	}

	static int[] Picked(UIList3 list)
	{
		return list.PickedItems.Select(it => it.ItemID).OrderBy(i => i).ToArray();
	}

	BaseObject Row(int id)
	{
		return (BaseObject)main._ObjectList.FindItemByID(id).GetData().attributes[1];
	}

	[Fact]
	public void ListPick_PlainShiftCtrl()
	{
		Start();
		Design(5);
		Run("ui Tab Assembly");
		UIList3 list = main._ObjectList;
		Assert.Equal(5, list.ItemCount);

		Run("ui Object Row(Clone) #1");
		Assert.Equal(new[] { 1 }, Picked(list));
		Assert.True(Row(1).selected);

		// Shift picks the range from the last pick, upward too; Ctrl toggles one row out.
		Run("keydown shift", "ui Object Row(Clone) #3", "keyup shift");
		Assert.Equal(new[] { 1, 2, 3 }, Picked(list));
		Run("keydown shift", "ui Object Row(Clone) #0", "keyup shift");
		Assert.Equal(new[] { 0, 1, 2, 3 }, Picked(list));
		Run("keydown ctrl", "ui Object Row(Clone) #2", "keyup ctrl");
		Assert.Equal(new[] { 0, 1, 3 }, Picked(list));
		Assert.True(Row(3).selected && Row(0).selected);
		Assert.False(Row(2).selected);

		// A plain pick drops the others.
		Run("ui Object Row(Clone) #4");
		Assert.Equal(new[] { 4 }, Picked(list));
		Assert.False(Row(0).selected);
		Assert.True(Row(4).selected);
	}

	[Fact]
	public void ListArrows_StopAtEndsAndSkipHiddenRows()
	{
		Start();
		Design(5);
		Run("ui Tab Assembly", "ui Object Row(Clone) #0", "key up");
		UIList3 list = main._ObjectList;
		Assert.Equal(new[] { 0 }, Picked(list));
		Run("key down", "key down");
		Assert.Equal(new[] { 2 }, Picked(list));
		Assert.True(Row(2).selected);

		// Hiding the last part disables its row: down skips it, and with nothing enabled below
		// the pick stays.
		Run("ui Object Row(Clone) #4", "key h", "ui Object Row(Clone) #2");
		Assert.False(list.FindItemByID(4).IsEnabled);
		Run("key down", "key down");
		Assert.Equal(new[] { 3 }, Picked(list));

		// Holding the key repeats the move.
		Run("keydown up", "wait 40", "keyup up");
		Assert.Equal(new[] { 0 }, Picked(list));
	}

	[Fact]
	public void ListTab_CyclesBrowserListsAndPicksFirstRow()
	{
		Start();
		Design(1);
		Run("ui Tab Assembly");
		Run("key p");
		Assert.Equal("Part Browser Items", GUIMainBase.FindCurrentItemsRoot().name);
		Run("key tab");
		Assert.Equal("Part Browser Series", GUIMainBase.FindCurrentItemsRoot().name);
		Run("key tab", "key tab");
		// Open lists behind the browser take their turn too.
		Assert.Equal("Object List", GUIMainBase.FindCurrentItemsRoot().name);
		Run("key tab");
		// Back on the part list, which had no pick: its first row is picked and previewed.
		UIItemsRootControl items = GUIMainBase.FindCurrentItemsRoot();
		Assert.Equal("Part Browser Items", items.name);
		Assert.Equal(0, items.PickedItem.ItemID);
		Assert.NotEqual(string.Empty, main._partBrowser._label.text);
		Run("key shift+tab");
		Assert.Equal("Object List", GUIMainBase.FindCurrentItemsRoot().name);
	}

	[Fact]
	public void EventListDrop_ReordersSteps()
	{
		Start();
		Design(3);
		Run("ui Tab History");
		UIList3 list = main._EventList;
		Func<string> order = () => string.Join(",", main.robot.aniSlideShow.eventOrders.Cast<AniSlideEvent>().Select(e => e.name));
		Assert.Equal("FRAME_1x3[0],FRAME_1x3[1],FRAME_1x3[2]", order());

		// Pressing without holding long enough is no drag: nothing moves.
		Run("down 0", "uipress Event Row(Clone) #0", "uirelease Event Row(Clone) #0", "up 0");
		Assert.Equal("FRAME_1x3[0],FRAME_1x3[1],FRAME_1x3[2]", order());

		// Held past the grab time and dragged one and a half rows down: the first step goes second.
		Run("down 0", "uipress Event Row(Clone) #0", "wait 20", "uidrag Event Row(Clone) #0 0 -60", "uirelease Event Row(Clone) #0", "up 0");
		Assert.Equal("FRAME_1x3[1],FRAME_1x3[0],FRAME_1x3[2]", order());
		Assert.Equal(new[] { 0, 1, 2 }, main.robot.aniSlideShow.eventOrders.Cast<AniSlideEvent>().Select(e => e.Index).ToArray());
		// The list is drawn again in the new order.
		Assert.Equal("FRAME_1x3[1]", list.FindItemByID(0).GetData<AniSlideEvent>(1).name);
	}

	[Fact]
	public void NumericInput_DropsLettersAndMovesThePart()
	{
		Start();
		Design(2);
		Run("ui Tab Assembly", "ui Object Row(Clone) #1");
		UINumericInput2 posX = main._position[0];
		Vector3 before = Row(1).transform.localPosition;

		// Letters only: the field stays empty and nothing is sent.
		Run("uiselect Input PosX", "type \\b\\b\\b\\b\\b\\b\\b\\babc", "wait 60");
		Assert.Equal(string.Empty, posX.text);
		Assert.Equal(before, Row(1).transform.localPosition);

		Run("type 2x5\\b7.5a\\n", "wait 60");
		Assert.Equal("27.5", posX.text);
		Assert.Equal(27.5f, Row(1).transform.localPosition.x, 3);
		Assert.Equal(before.y, Row(1).transform.localPosition.y, 3);
	}

	[Fact]
	public void ConfirmMessage_FollowsTheLanguage()
	{
		Configuration.SetValue("Language", "ko");
		Start();
		Design(2);
		// Deleting a part leaves the design edited, so a new file asks first.
		Run("ui Tab Assembly");
		Run("ui Object Row(Clone) #0", "ui Button Delete");
		Assert.Equal(1, main._ObjectList.ItemCount);
		Run("ui Button NewFile");
		UILabel message = main.confirmWindow.textViewer.label;
		Assert.True(main.confirmWindow.IsOpened);
		Assert.Equal("저장하지 않고 계속하시겠습니까?", message.text);

		Localization.Instance.ChangeLanguage("English");
		Assert.Equal("Do you want to continue without saving?", message.text);

		// Escape is left to a selected text field; then it cancels: the design stays.
		Run("uiselect Input PosX", "key esc");
		Assert.True(main.confirmWindow.IsOpened);
		Run("uiselect Object Row(Clone) #0", "key esc");
		Assert.False(main.confirmWindow.IsOpened);
		Assert.Equal(1, main._ObjectList.ItemCount);
	}
}
