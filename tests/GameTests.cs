/*
 * Drives the game's compiled _SmallBasicProgram one tick at a time: each test writes the game's
 * static fields as text Primitives through reflection, calls updategame, then reads the fields
 * back as strings. Keys reach the game through the window's own key handler, so
 * GraphicsWindow.LastKey holds the last one pressed. The game and its window are shared static
 * state, so every test depends on Begin resetting it first. Runs that end the process, a win or
 * the built game, go to a child process under mono.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.SmallBasic.Library;
using Xunit;
using ImageList = Microsoft.SmallBasic.Library.ImageList;

public class GameTests
{
	// The win's child process: the given player has 6 points, so one tick wins and ends the program;
	// 1 comes back only if it did not.
	public static int Main(string[] args)
	{
		Begin();
		// With args[0] = "1" this sets player1score.
		Set("player" + args[0] + "score", 6);
		_SmallBasicProgram.updategame();
		return 1;
	}

	public GameTests()
	{
		// xUnit makes a new instance for each test, so Begin runs before every test and undoes
		// what the previous test left in the shared fields.
		Begin();
	}

	// What _Main sets up before its loop, with the players together and away from the chest, and
	// a key that steers nobody.
	private static void Begin()
	{
		// The first change to the window opens it, which Press needs later through
		// Application.OpenForms[0].
		GraphicsWindow.Width = 600;
		GraphicsWindow.Height = 600;
		Set("path", Program.Directory);
		Set("batman", ImageList.LoadImage(Program.Directory + "\\Batman.png"));
		Set("superman", ImageList.LoadImage(Program.Directory + "\\Superman.png"));
		Set("chest", ImageList.LoadImage(Program.Directory + "\\Chest.png"));
		Place(1, 300, 300, "right");
		Place(2, 300, 300, "left");
		Set("chestx", 150);
		Set("chesty", 450);
		Press(Keys.Space);
	}

	private static void Place(int player, Primitive x, Primitive y, Primitive direction)
	{
		Set("player" + player + "x", x);
		Set("player" + player + "y", y);
		Set("player" + player + "direction", direction);
		Set("player" + player + "score", 0);
	}

	private static FieldInfo Field(string name)
	{
		// A name with no such field gives null, so Set and Get then throw a
		// NullReferenceException.
		return typeof(_SmallBasicProgram).GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
	}

	private static void Set(string field, Primitive value)
	{
		Field(field).SetValue(null, value);
	}

	private static string Get(string field)
	{
		// Numbers come back in invariant form, so a score of 0 reads as "0" and a position of 290
		// as "290".
		return Field(field).GetValue(null).ToString();
	}

	// A key pressed in the game's window, through the window's own key handling.
	private static void Press(Keys key)
	{
		Form form = Application.OpenForms[0];
		// OnKeyDown is protected, so it is called through reflection, on the window's thread,
		// where the handler sets lastKey to the key's name, such as "Up" for Keys.Up.
		form.Invoke(new MethodInvoker(() => typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { new KeyEventArgs(key) })));
	}

	// The tests run from a shadow copy, so the built programs are found in the output folder.
	private static Process Run(string program, string arguments)
	{
		// The quotes keep a path with spaces as one argument to mono.
		return Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program) + "\" " + arguments) { UseShellExecute = false });
	}

	[Fact]
	public void TheBuiltGameStartsAndKeepsRunning()
	{
		using (Process game = Run("Game.exe", ""))
		{
			// The game only ends when its window closes or Program.End runs, so still running
			// after 3 seconds passes, and it is killed so it does not outlive the test.
			bool ended = game.WaitForExit(3000);
			if (!ended)
			{
				game.Kill();
			}
			Assert.False(ended);
		}
	}

	[Theory]
	[InlineData("left", Keys.Up, Keys.W, "up")]
	[InlineData("left", Keys.Down, Keys.S, "down")]
	[InlineData("up", Keys.Left, Keys.A, "left")]
	[InlineData("up", Keys.Right, Keys.D, "right")]
	[InlineData("up", Keys.Down, Keys.S, "up")]
	public void ArrowKeysSteerPlayerOneAndWasdPlayerTwoButNotStraightBack(string direction, Keys player1Key, Keys player2Key, string newDirection)
	{
		Place(1, 300, 300, direction);
		Place(2, 300, 300, direction);
		// LastKey holds only the latest key, so each player's key is pressed just before the tick
		// that reads it.
		Press(player1Key);
		_SmallBasicProgram.updategame();
		Press(player2Key);
		_SmallBasicProgram.updategame();
		Assert.Equal(newDirection, Get("player1direction"));
		Assert.Equal(newDirection, Get("player2direction"));
	}

	[Theory]
	[InlineData("up", 300, 300, 300, 290)]
	[InlineData("down", 300, 300, 300, 310)]
	[InlineData("left", 300, 300, 290, 300)]
	[InlineData("right", 300, 300, 310, 300)]
	[InlineData("up", 300, 0, 300, 590)]
	[InlineData("down", 300, 590, 300, 0)]
	[InlineData("left", 0, 300, 590, 300)]
	[InlineData("right", 590, 300, 0, 300)]
	public void EachTickMovesTenPixelsAndWrapsAtTheOppositeEdge(string direction, int x, int y, int newX, int newY)
	{
		Place(1, x, y, direction);
		Place(2, x, y, direction);
		// With Height 600 from Begin, y = 0 moving up gives 590, and y = 590 moving down gives 0.
		_SmallBasicProgram.updategame();
		Assert.Equal(newX + "," + newY, Get("player1x") + "," + Get("player1y"));
		Assert.Equal(newX + "," + newY, Get("player2x") + "," + Get("player2y"));
	}

	// Touching counts: a player at x = 100, 50 wide, reaches a chest at x = 150.
	[Theory]
	[InlineData(1, 150, "1")]
	[InlineData(1, 151, "0")]
	[InlineData(2, 150, "1")]
	public void APlayerWhoTouchesTheChestScoresAndTheChestMoves(int player, int chestX, string score)
	{
		// The tick moves the player 10 to the right, to x = 100, before the chest is checked.
		Place(player, 90, 100, "right");
		Set("chestx", chestX);
		Set("chesty", 100);
		_SmallBasicProgram.updategame();
		Assert.Equal(score, Get("player" + player + "score"));
		// The chest stays at chestX,100 only when no point was scored.
		Assert.Equal(score == "0", Get("chestx") + "," + Get("chesty") == chestX + ",100");
	}

	[Fact]
	public void WhenBothTouchTheChestPlayerOneScores()
	{
		Place(1, 90, 100, "right");
		Place(2, 90, 100, "right");
		Set("chestx", 150);
		Set("chesty", 100);
		_SmallBasicProgram.updategame();
		Assert.Equal("1", Get("player1score"));
	}

	[Fact]
	public void FivePointsIsNotYetAWin()
	{
		Set("player1score", 5);
		Set("player2score", 5);
		// Begin set both players to score 0; here only the scores change, and neither ends the
		// game.
		_SmallBasicProgram.updategame();
		Assert.Equal("5,5", Get("player1score") + "," + Get("player2score"));
	}

	[Theory]
	[InlineData("1")]
	[InlineData("2")]
	public void APlayerPastFivePointsWinsAndTheProgramEnds(string player)
	{
		// A win calls Program.End, which would end the test runner too, so this assembly's Main
		// runs it in a child process: 0 is Environment.Exit after the win, and 1 is Main's return
		// when no win happened.
		using (Process game = Run("Tests.exe", player))
		{
			Assert.True(game.WaitForExit(10000));
			Assert.Equal(0, game.ExitCode);
		}
	}
}
