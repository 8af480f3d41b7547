/*
 * A two-player chase game: each player steers an image around a 600 by 600 window, wrapping at the
 * edges, and races to touch a chest that jumps to a new random spot each time it is touched. _Main
 * sets up the window, loads three images from the program's directory, places both players and the
 * chest at random, then calls updategame every 100 ms in an endless loop. All game state lives in
 * static fields shared by _Main, updategame, generatechest and win. updategame reads the last key,
 * turns and moves both players, wraps their positions, redraws the scene, checks chest contact and
 * scores, and calls win once a score passes 5, which ends the program.
 */
using Microsoft.SmallBasic.Library;

internal sealed class _SmallBasicProgram
{
	/// <summary>
	/// Program directory; every image file path is built from it, both for loading and for drawing.
	/// </summary>
	private static Primitive path;

	/// <summary>
	/// Name returned by LoadImage; used only to read the image's size in the contact check, since
	/// drawing goes by file path.
	/// </summary>
	private static Primitive batman;

	private static Primitive superman;

	/// <summary>
	/// Loaded chest image, used only for its width and height when placing the chest and testing
	/// contact.
	/// </summary>
	private static Primitive chest;

	private static Primitive player1x;

	private static Primitive player1y;

	/// <summary>
	/// Holds "up", "down", "left" or "right"; updategame moves the player 10 pixels per tick this
	/// way.
	/// </summary>
	private static Primitive player1direction;

	private static Primitive player1score;

	private static Primitive player2x;

	private static Primitive player2y;

	private static Primitive player2direction;

	private static Primitive player2score;

	/// <summary>
	/// Top-left corner of the chest, picked again after every touch.
	/// </summary>
	private static Primitive chestx;

	private static Primitive chesty;

	internal static void _Main()
	{
		Internal.SmallBasicApplication.BeginProgram();
		GraphicsWindow.BackgroundColor = GraphicsWindow.GetColorFromRGB((Primitive)255.0, (Primitive)255.0, (Primitive)255.0);
		GraphicsWindow.BrushColor = GraphicsWindow.GetColorFromRGB((Primitive)0.0, (Primitive)0.0, (Primitive)0.0);
		GraphicsWindow.Title = (Primitive)"Даалгавар_01";
		GraphicsWindow.Width = (Primitive)600.0;
		GraphicsWindow.Height = (Primitive)600.0;
		// Shows the blank white window for one second before clearing it and starting the game.
		Program.Delay((Primitive)1000.0);
		GraphicsWindow.Clear();
		path = (Primitive)Program.Directory;
		batman = (Primitive)ImageList.LoadImage(path + (Primitive)"\\Batman.png");
		superman = (Primitive)ImageList.LoadImage(path + (Primitive)"\\Superman.png");
		chest = (Primitive)ImageList.LoadImage(path + (Primitive)"\\Chest.png");
		// Unlike the chest, start positions are not reduced by the image size, so a player can
		// begin partly past the right or bottom edge.
		player1x = Math.GetRandomNumber(GraphicsWindow.Width);
		player1y = Math.GetRandomNumber(GraphicsWindow.Height);
		player1direction = (Primitive)"right";
		player1score = (Primitive)0.0;
		player2x = Math.GetRandomNumber(GraphicsWindow.Width);
		player2y = Math.GetRandomNumber(GraphicsWindow.Height);
		player2direction = (Primitive)"left";
		player2score = (Primitive)0.0;
		// The chest position uses the window size set above less the chest's size, so the whole
		// chest lies inside the window.
		chestx = Math.GetRandomNumber(GraphicsWindow.Width - ImageList.GetWidthOfImage(chest));
		chesty = Math.GetRandomNumber(GraphicsWindow.Height - ImageList.GetHeightOfImage(chest));
		while (Primitive.ConvertToBoolean((Primitive)"true"))
		{
			updategame();
			Program.Delay((Primitive)100.0);
		}
		TextWindow.PauseIfVisible();
		Internal.SmallBasicApplication.EndProgram();
	}

	internal static void generatechest()
	{
		// Only draws the chest where it already is; new positions are chosen in updategame after a
		// touch.
		GraphicsWindow.DrawImage(path + (Primitive)"\\Chest.png", chestx, chesty);
	}

	internal static void win()
	{
		// The one-second delay keeps the win text on screen before Program.End stops the program,
		// which is the only way the main loop ends.
		GraphicsWindow.BackgroundColor = (Primitive)"Black";
		Program.Delay((Primitive)1000.0);
		Program.End();
	}

	internal static void updategame()
	{
		// LastKey keeps the latest key after release, so a direction persists without holding the
		// key. A direct reversal, such as Up while moving down, is ignored. Both players read the
		// same LastKey, so each tick only the most recent key of either player takes effect.
		if (Primitive.ConvertToBoolean((Primitive)(GraphicsWindow.LastKey == (Primitive)"Up") & (Primitive)(player1direction != (Primitive)"down")))
		{
			player1direction = (Primitive)"up";
		}
		else if (Primitive.ConvertToBoolean((Primitive)(GraphicsWindow.LastKey == (Primitive)"Down") & (Primitive)(player1direction != (Primitive)"up")))
		{
			player1direction = (Primitive)"down";
		}
		else if (Primitive.ConvertToBoolean((Primitive)(GraphicsWindow.LastKey == (Primitive)"Left") & (Primitive)(player1direction != (Primitive)"right")))
		{
			player1direction = (Primitive)"left";
		}
		else if (Primitive.ConvertToBoolean((Primitive)(GraphicsWindow.LastKey == (Primitive)"Right") & (Primitive)(player1direction != (Primitive)"left")))
		{
			player1direction = (Primitive)"right";
		}
		if (Primitive.ConvertToBoolean((Primitive)(GraphicsWindow.LastKey == (Primitive)"W") & (Primitive)(player2direction != (Primitive)"down")))
		{
			player2direction = (Primitive)"up";
		}
		else if (Primitive.ConvertToBoolean((Primitive)(GraphicsWindow.LastKey == (Primitive)"S") & (Primitive)(player2direction != (Primitive)"up")))
		{
			player2direction = (Primitive)"down";
		}
		else if (Primitive.ConvertToBoolean((Primitive)(GraphicsWindow.LastKey == (Primitive)"A") & (Primitive)(player2direction != (Primitive)"right")))
		{
			player2direction = (Primitive)"left";
		}
		else if (Primitive.ConvertToBoolean((Primitive)(GraphicsWindow.LastKey == (Primitive)"D") & (Primitive)(player2direction != (Primitive)"left")))
		{
			player2direction = (Primitive)"right";
		}
		// Each tick moves 10 pixels; with the 100 ms delay that is about 100 pixels per second.
		if (Primitive.ConvertToBoolean((Primitive)(player1direction == (Primitive)"up")))
		{
			player1y -= (Primitive)10.0;
		}
		else if (Primitive.ConvertToBoolean((Primitive)(player1direction == (Primitive)"down")))
		{
			player1y += (Primitive)10.0;
		}
		else if (Primitive.ConvertToBoolean((Primitive)(player1direction == (Primitive)"left")))
		{
			player1x -= (Primitive)10.0;
		}
		else if (Primitive.ConvertToBoolean((Primitive)(player1direction == (Primitive)"right")))
		{
			player1x += (Primitive)10.0;
		}
		if (Primitive.ConvertToBoolean((Primitive)(player2direction == (Primitive)"up")))
		{
			player2y -= (Primitive)10.0;
		}
		else if (Primitive.ConvertToBoolean((Primitive)(player2direction == (Primitive)"down")))
		{
			player2y += (Primitive)10.0;
		}
		else if (Primitive.ConvertToBoolean((Primitive)(player2direction == (Primitive)"left")))
		{
			player2x -= (Primitive)10.0;
		}
		else if (Primitive.ConvertToBoolean((Primitive)(player2direction == (Primitive)"right")))
		{
			player2x += (Primitive)10.0;
		}
		// For a 600-wide window, x of -10 becomes 590 and x of 600 becomes 0; only one axis is
		// checked per tick, which is enough since a move changes just one axis.
		if (Primitive.ConvertToBoolean((Primitive)(player1x < (Primitive)0.0)))
		{
			// A character leaving past the left edge reappears one step inside the right edge.
			player1x = GraphicsWindow.Width - (Primitive)10.0;
		}
		else if (Primitive.ConvertToBoolean((Primitive)(player1x >= GraphicsWindow.Width)))
		{
			player1x = (Primitive)0.0;
		}
		else if (Primitive.ConvertToBoolean((Primitive)(player1y < (Primitive)0.0)))
		{
			player1y = GraphicsWindow.Height - (Primitive)10.0;
		}
		else if (Primitive.ConvertToBoolean((Primitive)(player1y >= GraphicsWindow.Height)))
		{
			player1y = (Primitive)0.0;
		}
		if (Primitive.ConvertToBoolean((Primitive)(player2x < (Primitive)0.0)))
		{
			player2x = GraphicsWindow.Width - (Primitive)10.0;
		}
		else if (Primitive.ConvertToBoolean((Primitive)(player2x >= GraphicsWindow.Width)))
		{
			player2x = (Primitive)0.0;
		}
		else if (Primitive.ConvertToBoolean((Primitive)(player2y < (Primitive)0.0)))
		{
			player2y = GraphicsWindow.Height - (Primitive)10.0;
		}
		else if (Primitive.ConvertToBoolean((Primitive)(player2y >= GraphicsWindow.Height)))
		{
			player2y = (Primitive)0.0;
		}
		// Redrawing the chest first puts both players on top of it.
		GraphicsWindow.Clear();
		generatechest();
		GraphicsWindow.DrawImage(path + (Primitive)"\\Batman.png", player1x, player1y);
		GraphicsWindow.DrawImage(path + (Primitive)"\\Superman.png", player2x, player2y);
		// Rectangles are compared with inclusive edges, so touching counts: a 50-wide image at x
		// 100 and a chest at x 150 gives 150 >= 150, a hit on that axis.
		if (Primitive.ConvertToBoolean((Primitive)(player1x + ImageList.GetWidthOfImage(batman) >= chestx) & (Primitive)(player1x <= chestx + ImageList.GetWidthOfImage(chest)) & (Primitive)(player1y + ImageList.GetHeightOfImage(batman) >= chesty) & (Primitive)(player1y <= chesty + ImageList.GetHeightOfImage(chest))))
		{
			player1score += (Primitive)1.0;
			chestx = Math.GetRandomNumber(GraphicsWindow.Width - ImageList.GetWidthOfImage(chest));
			chesty = Math.GetRandomNumber(GraphicsWindow.Height - ImageList.GetHeightOfImage(chest));
		}
		// Player 2 is tested after player 1 may have moved the chest, so if both touch it in one
		// tick, only player 1 scores unless the new spot also overlaps player 2.
		if (Primitive.ConvertToBoolean((Primitive)(player2x + ImageList.GetWidthOfImage(superman) >= chestx) & (Primitive)(player2x <= chestx + ImageList.GetWidthOfImage(chest)) & (Primitive)(player2y + ImageList.GetHeightOfImage(superman) >= chesty) & (Primitive)(player2y <= chesty + ImageList.GetHeightOfImage(chest))))
		{
			player2score += (Primitive)1.0;
			chestx = Math.GetRandomNumber(GraphicsWindow.Width - ImageList.GetWidthOfImage(chest));
			chesty = Math.GetRandomNumber(GraphicsWindow.Height - ImageList.GetHeightOfImage(chest));
		}
		// A score above 5 means six chests are needed; the text is drawn from the window's centre
		// with the window width as its wrap width.
		if (Primitive.ConvertToBoolean((Primitive)(player1score > (Primitive)5.0)))
		{
			GraphicsWindow.BrushColor = (Primitive)GraphicsWindow.GetColorFromRGB((Primitive)0.0, (Primitive)255.0, (Primitive)0.0);
			GraphicsWindow.DrawBoundText(GraphicsWindow.Width / (Primitive)2.0, GraphicsWindow.Height / (Primitive)2.0, GraphicsWindow.Width, (Primitive)"Player 1 Win!");
			win();
		}
		if (Primitive.ConvertToBoolean((Primitive)(player2score > (Primitive)5.0)))
		{
			GraphicsWindow.BrushColor = (Primitive)GraphicsWindow.GetColorFromRGB((Primitive)0.0, (Primitive)255.0, (Primitive)0.0);
			GraphicsWindow.DrawBoundText(GraphicsWindow.Width / (Primitive)2.0, GraphicsWindow.Height / (Primitive)2.0, GraphicsWindow.Width, (Primitive)"Player 2 Win!");
			win();
		}
	}
}
