/*
 * Builds a fixed table of 25 level definitions once, in a static constructor, and hands them out
 * by level number. Each entry pairs an integer key with a LevelInfo built from the same number, a
 * name, a line of text, a small map from grid positions to indices starting at 0, a map from grid
 * positions to Block or Slave tile contents, and two or three more integers. Get looks up one
 * level by its key. Last scans all keys for the highest one. Both read the shared levelMap that
 * the constructor fills, and nothing else in the class writes to it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Being static, the class holds a single table for the whole program, with no instance to create
/// and no reset. Any change made through the public levelMap field is therefore seen by every later
/// call to Get and Last.
/// </summary>
public static class RescueLevels
{
	/// <summary>
	/// Keyed by level number, 1 through 25 as filled below. The field is public and not readonly,
	/// so other code can replace or edit the dictionary. Get and Last read whatever it holds at the
	/// moment they are called.
	/// </summary>
	public static Dictionary<int, LevelInfo> levelMap;

	/// <summary>
	/// The runtime runs this once, before the first use of any static member, so Get, Last and the
	/// field never see an unfilled table. If any Add below throws, the failure surfaces as a
	/// TypeInitializationException at that first use, and the class stays unusable for the rest of
	/// the run.
	/// </summary>
	static RescueLevels()
	{
		// Created here rather than at the declaration, and every Add below relies on it already
		// existing. The two maps inside each level are separate dictionaries. A position may
		// appear in both, but repeating a position that compares equal within one map makes its
		// initializer's Add throw. The same applies to repeating a level key in levelMap.
		levelMap = new Dictionary<int, LevelInfo>();

		// Each call repeats the level number as both the dictionary key and the first LevelInfo
		// argument. Keep the two in step when adding or renumbering levels, because Get finds a
		// level by the key alone. Level 1 is the only entry whose first position map has two
		// entries, valued 0 and 1; every later level has four, valued 0 to 3. Its content map
		// holds ten Block tiles, each with 0 as the second argument, and no Slave tile. Its two
		// trailing integers are both 22.
		levelMap.Add(1, new LevelInfo(
			1, "Tutorial 2", "Freedom of thought and speech Freedom of movement",
			new Dictionary<TilePosition, int>()
			{
				{new TilePosition(2, 2), 0},
				{new TilePosition(9, 2), 1}
			},
			new Dictionary<TilePosition, TileContent>()
			{
				{new TilePosition(3, 1), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(3, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(3, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(4, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(8, 1), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(8, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(8, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(7, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(5, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(7, 6), new TileContent(TileContent.Type.Block, 0)}
			}, 22, 22
		));

		// Level 2 is the first with a Slave tile: one at (6, 4) with number 1. A single Block sits
		// next to it at (6, 3). As in level 1, the trailing integers are 22 and 22. These are the
		// only two levels where the pair is equal; in every other level the second value is larger
		// than the first.
		levelMap.Add(2, new LevelInfo(
			2, "Tutorial 3",
			"Freedom of association Solve problems collaboratively",
			new Dictionary<TilePosition, int>()
			{
				{new TilePosition(2, 2), 0},
				{new TilePosition(9, 2), 1},
				{new TilePosition(2, 5), 2},
				{new TilePosition(9, 5), 3}
			},
			new Dictionary<TilePosition, TileContent>()
			{
				{new TilePosition(6, 4), new TileContent(TileContent.Type.Slave, 1)},
				{new TilePosition(6, 3), new TileContent(TileContent.Type.Block, 0)}
			}, 22, 22
		));

		// Level 3 has one Slave, number 2 at (5, 4), and no Block tiles. Its trailing integers,
		// 120 and 190, are by far the largest in the table. Its name string is the same as level
		// 4's, so only the key and the first argument tell the two apart.
		levelMap.Add(3, new LevelInfo(
			3, "Tutorial 4", " ?",
			new Dictionary<TilePosition, int>()
			{
				{new TilePosition(2, 2), 0},
				{new TilePosition(9, 2), 1},
				{new TilePosition(2, 5), 2},
				{new TilePosition(7, 4), 3}
			},
			new Dictionary<TilePosition, TileContent>()
			{
				{new TilePosition(5, 4), new TileContent(TileContent.Type.Slave, 2)}
			}, 120, 190
		));

		// Level 4 puts the same Slave, number 2 at (5, 4), on the board as level 3. It has no
		// Block tiles, but its four positions in the first map are laid out differently. The
		// trailing integers are 30 and 50.
		levelMap.Add(4, new LevelInfo(
			4, "Tutorial 4", "Boost your freedom  -Power ups and other aids",
			new Dictionary<TilePosition, int>()
			{
				{new TilePosition(3, 2), 0},
				{new TilePosition(5, 3), 1},
				{new TilePosition(7, 4), 2},
				{new TilePosition(9, 5), 3}
			},
			new Dictionary<TilePosition, TileContent>()
			{
				{new TilePosition(5, 4), new TileContent(TileContent.Type.Slave, 2)}
			}, 30, 50
		));

		// Levels 3, 4 and 5 all place a Slave with number 2 at (5, 4). Level 5 adds two Block
		// tiles, at (7, 2) and (4, 4), and its trailing integers are 25 and 40.
		levelMap.Add(5, new LevelInfo(
			5, "Tutorial 5",
			"Practice what you just learned!",
			new Dictionary<TilePosition, int>()
			{
				{new TilePosition(2, 2), 0},
				{new TilePosition(4, 6), 1},
				{new TilePosition(6, 1), 2},
				{new TilePosition(9, 3), 3}
			},
			new Dictionary<TilePosition, TileContent>()
			{
				{new TilePosition(5, 4), new TileContent(TileContent.Type.Slave, 2)},
				{new TilePosition(7, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(4, 4), new TileContent(TileContent.Type.Block, 0)}
			}, 25, 40
		));

		// Level 6 has a single Slave, number 4 at (6, 3), and no Block tiles. Its trailing
		// integers are 15 and 20. From here on the table is ordered so that each level's Slave
		// numbers mostly continue from the highest number in the level before it.
		levelMap.Add(6, new LevelInfo(
			6, "Rockwell", "Free the citizen of this area",
			new Dictionary<TilePosition, int>()
			{
				{new TilePosition(2, 2), 0},
				{new TilePosition(3, 5), 1},
				{new TilePosition(9, 1), 2},
				{new TilePosition(9, 6), 3}
			},
			new Dictionary<TilePosition, TileContent>()
			{
				{new TilePosition(6, 3), new TileContent(TileContent.Type.Slave, 4)}
			}, 15, 20
		));

		// Level 7 has two Slave tiles, numbers 5 and 6, and no Block tiles. Its trailing integers
		// are 13 and 22.
		levelMap.Add(7, new LevelInfo(
			7, "Rockburg",
			"There are more tired people here. We can help another two friends free themselves from slavery.",
			new Dictionary<TilePosition, int>()
			{
				{new TilePosition(2, 1), 0},
				{new TilePosition(4, 3), 1},
				{new TilePosition(9, 1), 2},
				{new TilePosition(10, 3), 3}
			},
			new Dictionary<TilePosition, TileContent>()
			{
				{new TilePosition(7, 4), new TileContent(TileContent.Type.Slave, 5)},
				{new TilePosition(3, 5), new TileContent(TileContent.Type.Slave, 6)}
			}, 13, 22
		));

		// Level 8 has two Slave tiles, numbers 7 and 8. It has three Block tiles, at (8, 6), (9,
		// 5) and (10, 5), which sit right beside the first-map positions (9, 6) and (10, 6). The
		// trailing integers are 11 and 20.
		levelMap.Add(8, new LevelInfo(
			8, "Rockstadt",
			"They make ice cream in this city, and then export it to hotter places. We can become fearful very easily here!",
			new Dictionary<TilePosition, int>()
			{
				{new TilePosition(3, 5), 0},
				{new TilePosition(4, 1), 1},
				{new TilePosition(9, 6), 2},
				{new TilePosition(10, 6), 3}
			},
			new Dictionary<TilePosition, TileContent>()
			{
				{new TilePosition(2, 3), new TileContent(TileContent.Type.Slave, 7)},
				{new TilePosition(8, 2), new TileContent(TileContent.Type.Slave, 8)},
				{new TilePosition(8, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(10, 5), new TileContent(TileContent.Type.Block, 0)}
			}, 11, 20
		));

		// Level 9 has one Slave, number 9 at (7, 4). Block tiles sit at (7, 3) and (7, 5), one
		// step either side of it on the second coordinate. The trailing integers are 7 and 14.
		levelMap.Add(9, new LevelInfo(
			9, "Rockholm",
			"It is much colder here! More people to free, but also easier to become fearful!",
			new Dictionary<TilePosition, int>()
			{
				{new TilePosition(2, 2), 0},
				{new TilePosition(4, 4), 1},
				{new TilePosition(10, 1), 2},
				{new TilePosition(9, 6), 3}
			},
			new Dictionary<TilePosition, TileContent>()
			{
				{new TilePosition(7, 4), new TileContent(TileContent.Type.Slave, 9)},
				{new TilePosition(7, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(7, 5), new TileContent(TileContent.Type.Block, 0)}
			}, 7, 14
		));

		// Level 10 has three Slave tiles, numbers 10 to 12, and five Block tiles, with trailing
		// integers 10 and 18. It is the last level that passes only two trailing integers. From
		// level 11 an extra argument follows, so the LevelInfo constructor accepts both the
		// shorter and the longer argument list.
		levelMap.Add(10, new LevelInfo(
			10, "Rockfort",
			"It is much colder here! More people to free, but also easier to become fearful!",
			new Dictionary<TilePosition, int>()
			{
				{new TilePosition(2, 4), 0},
				{new TilePosition(1, 6), 1},
				{new TilePosition(10, 2), 2},
				{new TilePosition(10, 6), 3}
			},
			new Dictionary<TilePosition, TileContent>()
			{
				{new TilePosition(2, 5), new TileContent(TileContent.Type.Slave, 10)},
				{new TilePosition(3, 2), new TileContent(TileContent.Type.Slave, 11)},
				{new TilePosition(8, 2), new TileContent(TileContent.Type.Slave, 12)},
				{new TilePosition(1, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(3, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(6, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(10, 5), new TileContent(TileContent.Type.Block, 0)}
			}, 10, 18
		));

		// Level 11 passes 2 as the extra last argument, as do levels 11 to 15. Levels 16 to 20
		// pass 3 and levels 21 to 25 pass 4, so the value rises by one every five levels. Level 11
		// itself has two Slave tiles, numbers 13 and 14, four Block tiles, and trailing integers 8
		// and 16.
		levelMap.Add(11, new LevelInfo(
			11, "Icebay",
			"You have to enter in a row and then find a way to help. We have less time in general",
			new Dictionary<TilePosition, int>()
			{
				{new TilePosition(1, 6), 0},
				{new TilePosition(2, 5), 1},
				{new TilePosition(6, 4), 2},
				{new TilePosition(7, 1), 3}
			},
			new Dictionary<TilePosition, TileContent>()
			{
				{new TilePosition(7, 3), new TileContent(TileContent.Type.Slave, 13)},
				{new TilePosition(9, 3), new TileContent(TileContent.Type.Slave, 14)},
				{new TilePosition(1, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(2, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(7, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(7, 4), new TileContent(TileContent.Type.Block, 0)}
			}, 8, 16, 2
		));

		// Level 12 has two Slave tiles numbered 14 and 15; number 14 is also used in level 11. It
		// has nine Block tiles, and the trailing values are 9, 18 and 2. Its description string is
		// identical to level 13's.
		levelMap.Add(12, new LevelInfo(
			12, "Icedorf",
			"We are deep in the ancient forest. Many people are hiding here from the dictator.",
			new Dictionary<TilePosition, int>()
			{
				{new TilePosition(1, 3), 0},
				{new TilePosition(5, 6), 1},
				{new TilePosition(9, 5), 2},
				{new TilePosition(10, 1), 3}
			},
			new Dictionary<TilePosition, TileContent>()
			{
				{new TilePosition(5, 5), new TileContent(TileContent.Type.Slave, 14)},
				{new TilePosition(8, 2), new TileContent(TileContent.Type.Slave, 15)},
				{new TilePosition(3, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(4, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(5, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(6, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(7, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(8, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 1), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(10, 3), new TileContent(TileContent.Type.Block, 0)}
			}, 9, 18, 2
		));

		// Level 13 has two Slave tiles, numbers 16 and 17, and ten Block tiles. Its trailing
		// values are 12, 18 and 2.
		levelMap.Add(13, new LevelInfo(
			13, "Icepeak", "We are deep in the ancient forest. Many people are hiding here from the dictator.",
			new Dictionary<TilePosition, int>()
			{
				{new TilePosition(2, 6), 0},
				{new TilePosition(5, 5), 1},
				{new TilePosition(6, 1), 2},
				{new TilePosition(9, 6), 3}
			},
			new Dictionary<TilePosition, TileContent>()
			{
				{new TilePosition(3, 5), new TileContent(TileContent.Type.Slave, 16)},
				{new TilePosition(9, 3), new TileContent(TileContent.Type.Slave, 17)},
				{new TilePosition(1, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(2, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(3, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(4, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(4, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(5, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(6, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(8, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(10, 6), new TileContent(TileContent.Type.Block, 0)}
			}, 12, 18, 2
		));
		
		// Level 14 has two Slave tiles, numbers 18 and 19, and fifteen Block tiles. Its trailing
		// values are 14, 24 and 2. The 24 is the largest second trailing integer from level 6
		// onward.
		levelMap.Add(14, new LevelInfo(
			14, "Iceburg", "We made it to the capital! This is very important. Also, it is very scary!",
			new Dictionary<TilePosition, int>()
			{
				{new TilePosition(1, 5), 0},
				{new TilePosition(2, 5), 1},
				{new TilePosition(5, 6), 2},
				{new TilePosition(10, 6), 3}
			},
			new Dictionary<TilePosition, TileContent>()
			{
				{new TilePosition(2, 4), new TileContent(TileContent.Type.Slave, 18)},
				{new TilePosition(8, 3), new TileContent(TileContent.Type.Slave, 19)},
				{new TilePosition(1, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(2, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(3, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(3, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(4, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(4, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(4, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(5, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(7, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(8, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(8, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(8, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 1), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 6), new TileContent(TileContent.Type.Block, 0)}
			}, 14, 24, 2
		));

		// In level 15 all four first-map positions share first coordinate 10: (10, 1), (10, 2),
		// (10, 4) and (10, 5). Block tiles at (10, 3) and (10, 6) fill the remaining cells of that
		// column. The level has three Slave tiles, numbers 20 to 22, thirteen Block tiles, and
		// trailing values 13, 22 and 2.
		levelMap.Add(15, new LevelInfo(
			15, "Icebrough",
			"We must be careful. It is easy to become frightened and slaves here",
			new Dictionary<TilePosition, int>()
			{
				{new TilePosition(10, 1), 0},
				{new TilePosition(10, 2), 1},
				{new TilePosition(10, 4), 2},
				{new TilePosition(10, 5), 3}
			},
			new Dictionary<TilePosition, TileContent>()
			{
				{new TilePosition(2, 2), new TileContent(TileContent.Type.Slave, 20)},
				{new TilePosition(6, 2), new TileContent(TileContent.Type.Slave, 21)},
				{new TilePosition(9, 4), new TileContent(TileContent.Type.Slave, 22)},
				{new TilePosition(2, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(2, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(4, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(6, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(6, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(7, 1), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(7, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(7, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(10, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(10, 6), new TileContent(TileContent.Type.Block, 0)}
			}, 13, 22, 2
		));

		// Level 16 is the first to pass 3 as the last argument. It has three Slave tiles, numbers
		// 23 to 25, and fifteen Block tiles, with trailing values 14, 22 and 3.
		levelMap.Add(16, new LevelInfo(
			16, "Forestwood", " It is easy to become frightened and slaves here",
			new Dictionary<TilePosition, int>()
			{
				{new TilePosition(1, 2), 0},
				{new TilePosition(5, 6), 1},
				{new TilePosition(6, 5), 2},
				{new TilePosition(9, 1), 3}
			},
			new Dictionary<TilePosition, TileContent>()
			{
				{new TilePosition(2, 2), new TileContent(TileContent.Type.Slave, 23)},
				{new TilePosition(5, 5), new TileContent(TileContent.Type.Slave, 24)},
				{new TilePosition(6, 2), new TileContent(TileContent.Type.Slave, 25)},
				{new TilePosition(1, 1), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(1, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(1, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(2, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(4, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(4, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(5, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(6, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(6, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(7, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(8, 1), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(8, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(10, 3), new TileContent(TileContent.Type.Block, 0)}
			}, 14, 22, 3
		));

		// Level 17 has three Slave tiles, numbers 26 to 28, and twelve Block tiles. Three of the
		// four neighbours of the Slave at (4, 4) are Blocks: (3, 4), (5, 4) and (4, 3). The
		// fourth, (4, 5), is a first-map position with value 2. The trailing values are 8, 16 and
		// 3.
		levelMap.Add(17, new LevelInfo(
			17, "Forestdorf", "Final Stage! It is easy to become frightened and slaves here",
			new Dictionary<TilePosition, int>()
			{
				{new TilePosition(1, 4), 0},
				{new TilePosition(3, 1), 1},
				{new TilePosition(4, 5), 2},
				{new TilePosition(9, 6), 3}
			},
			new Dictionary<TilePosition, TileContent>()
			{
				{new TilePosition(4, 4), new TileContent(TileContent.Type.Slave, 26)},
				{new TilePosition(7, 5), new TileContent(TileContent.Type.Slave, 27)},
				{new TilePosition(9, 2), new TileContent(TileContent.Type.Slave, 28)},
				{new TilePosition(3, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(3, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(4, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(4, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(5, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(5, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(5, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(7, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(8, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(8, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(10, 5), new TileContent(TileContent.Type.Block, 0)}
			}, 8, 16, 3
		));

		// Level 18 has three Slave tiles, numbers 29 to 31, and eight Block tiles. Its trailing
		// integers, 6 and 12, are the smallest pair in the table.
		levelMap.Add(18, new LevelInfo(
			18, "Forestyork", "Final Stage! It is easy to become frightened and slaves here",
			new Dictionary<TilePosition, int>()
			{
				{new TilePosition(6, 3), 0},
				{new TilePosition(9, 6), 1},
				{new TilePosition(10, 5), 2},
				{new TilePosition(10, 6), 3}
			},
			new Dictionary<TilePosition, TileContent>()
			{
				{new TilePosition(3, 5), new TileContent(TileContent.Type.Slave, 29)},
				{new TilePosition(5, 3), new TileContent(TileContent.Type.Slave, 30)},
				{new TilePosition(8, 3), new TileContent(TileContent.Type.Slave, 31)},
				{new TilePosition(2, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(4, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(5, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(5, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(6, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(6, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(7, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(8, 2), new TileContent(TileContent.Type.Block, 0)}
			}, 6, 12, 3
		));

		// Level 19 has four Slave tiles, numbers 32 to 35, and thirteen Block tiles. Its first-map
		// positions sit at the two ends of the first coordinate range, 1 and 10. The trailing
		// values are 7, 15 and 3.
		levelMap.Add(19, new LevelInfo(
			19, "Foreststadt", "Final Stage! It is easy to become frightened and slaves here",
			new Dictionary<TilePosition, int>()
			{
				{new TilePosition(1, 1), 0},
				{new TilePosition(1, 5), 1},
				{new TilePosition(10, 1), 2},
				{new TilePosition(10, 6), 3}
			},
			new Dictionary<TilePosition, TileContent>()
			{
				{new TilePosition(2, 2), new TileContent(TileContent.Type.Slave, 32)},
				{new TilePosition(2, 5), new TileContent(TileContent.Type.Slave, 33)},
				{new TilePosition(5, 2), new TileContent(TileContent.Type.Slave, 34)},
				{new TilePosition(8, 4), new TileContent(TileContent.Type.Slave, 35)},
				{new TilePosition(1, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(1, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(2, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(3, 1), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(3, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(3, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(4, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(5, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 1), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(10, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(10, 3), new TileContent(TileContent.Type.Block, 0)}
			}, 7, 15, 3
		));

		// Level 20 has four Slave tiles, numbers 36 to 39, and twenty-one Block tiles. Its
		// trailing values are 7, 14 and 3.
		levelMap.Add(20, new LevelInfo(
			20, "Forestland", "Final Stage! It is easy to become frightened and slaves here",
			new Dictionary<TilePosition, int>()
			{
				{new TilePosition(1, 3), 0},
				{new TilePosition(1, 6), 1},
				{new TilePosition(7, 6), 2},
				{new TilePosition(10, 6), 3}
			},
			new Dictionary<TilePosition, TileContent>()
			{
				{new TilePosition(2, 3), new TileContent(TileContent.Type.Slave, 36)},
				{new TilePosition(5, 2), new TileContent(TileContent.Type.Slave, 37)},
				{new TilePosition(6, 5), new TileContent(TileContent.Type.Slave, 38)},
				{new TilePosition(8, 4), new TileContent(TileContent.Type.Slave, 39)},
				{new TilePosition(1, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(2, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(2, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(2, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(3, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(3, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(4, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(4, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(5, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(5, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(5, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(6, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(7, 1), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(7, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(7, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(7, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(8, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(8, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(10, 2), new TileContent(TileContent.Type.Block, 0)}
			}, 7, 14, 3
		));

		// Level 21 is the first to pass 4 as the last argument. It has four Slave tiles, numbers
		// 40 to 43, and nineteen Block tiles. Three of its first-map positions share second
		// coordinate 1. The trailing values are 8, 16 and 4.
		levelMap.Add(21, new LevelInfo(
			21, "Freeborough", "Final Stage! It is easy to become frightened and slaves here",
			new Dictionary<TilePosition, int>()
			{
				{new TilePosition(1, 1), 0},
				{new TilePosition(4, 1), 1},
				{new TilePosition(9, 1), 2},
				{new TilePosition(10, 6), 3}
			},
			new Dictionary<TilePosition, TileContent>()
			{
				{new TilePosition(3, 3), new TileContent(TileContent.Type.Slave, 40)},
				{new TilePosition(4, 5), new TileContent(TileContent.Type.Slave, 41)},
				{new TilePosition(5, 2), new TileContent(TileContent.Type.Slave, 42)},
				{new TilePosition(8, 2), new TileContent(TileContent.Type.Slave, 43)},
				{new TilePosition(1, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(2, 1), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(2, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(3, 1), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(3, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(3, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(4, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(4, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(5, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(5, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(5, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(7, 1), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(7, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(7, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(8, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(8, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(10, 5), new TileContent(TileContent.Type.Block, 0)}
			}, 8, 16, 4
		));

		// Level 22 has four Slave tiles, numbers 44 to 47, and seventeen Block tiles. All four of
		// its first-map positions use first coordinate 1 or 5. The trailing values are 8, 16 and
		// 4.
		levelMap.Add(22, new LevelInfo(
			22, "Freecity", "Final Stage! It is easy to become frightened and slaves here",
			new Dictionary<TilePosition, int>()
			{
				{new TilePosition(1, 1), 0},
				{new TilePosition(1, 4), 1},
				{new TilePosition(5, 1), 2},
				{new TilePosition(5, 5), 3}
			},
			new Dictionary<TilePosition, TileContent>()
			{
				{new TilePosition(4, 5), new TileContent(TileContent.Type.Slave, 44)},
				{new TilePosition(5, 2), new TileContent(TileContent.Type.Slave, 45)},
				{new TilePosition(7, 3), new TileContent(TileContent.Type.Slave, 46)},
				{new TilePosition(9, 5), new TileContent(TileContent.Type.Slave, 47)},
				{new TilePosition(1, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(1, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(1, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(1, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(2, 1), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(2, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(2, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(3, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(4, 1), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(4, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(5, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(6, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(6, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(7, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(8, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 3), new TileContent(TileContent.Type.Block, 0)}
			}, 8, 16, 4
		));

		// Level 23 has four Slave tiles, numbers 48 to 51, and seventeen Block tiles. Its four
		// first-map positions are two adjacent pairs on opposite edges: (1, 6) with (2, 6), and
		// (10, 5) with (10, 6). The trailing values are 8, 16 and 4.
		levelMap.Add(23, new LevelInfo(
			23, "Freebay", "Final Stage! It is easy to become frightened and slaves here",
			new Dictionary<TilePosition, int>()
			{
				{new TilePosition(1, 6), 0},
				{new TilePosition(2, 6), 1},
				{new TilePosition(10, 5), 2},
				{new TilePosition(10, 6), 3}
			},
			new Dictionary<TilePosition, TileContent>()
			{
				{new TilePosition(2, 2), new TileContent(TileContent.Type.Slave, 48)},
				{new TilePosition(3, 4), new TileContent(TileContent.Type.Slave, 49)},
				{new TilePosition(6, 2), new TileContent(TileContent.Type.Slave, 50)},
				{new TilePosition(8, 2), new TileContent(TileContent.Type.Slave, 51)},
				{new TilePosition(1, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(2, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(3, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(3, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(4, 1), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(4, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(4, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(5, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(5, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(6, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(7, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(7, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(8, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 6), new TileContent(TileContent.Type.Block, 0)}
			}, 8, 16, 4
		));

		// Level 24 has seven Slave tiles, numbers 52 to 58, the most of any level, plus fifteen
		// Block tiles. Its trailing values are 7, 13 and 4.
		levelMap.Add(24, new LevelInfo(
			24, "Freehill", "Final Stage! It is easy to become frightened and slaves here",
			new Dictionary<TilePosition, int>()
			{
				{new TilePosition(2, 3), 0},
				{new TilePosition(5, 2), 1},
				{new TilePosition(9, 6), 2},
				{new TilePosition(10, 2), 3}
			},
			new Dictionary<TilePosition, TileContent>()
			{
				{new TilePosition(2, 2), new TileContent(TileContent.Type.Slave, 52)},
				{new TilePosition(2, 5), new TileContent(TileContent.Type.Slave, 53)},
				{new TilePosition(4, 3), new TileContent(TileContent.Type.Slave, 54)},
				{new TilePosition(6, 2), new TileContent(TileContent.Type.Slave, 55)},
				{new TilePosition(6, 5), new TileContent(TileContent.Type.Slave, 56)},
				{new TilePosition(8, 2), new TileContent(TileContent.Type.Slave, 57)},
				{new TilePosition(9, 4), new TileContent(TileContent.Type.Slave, 58)},
				{new TilePosition(1, 1), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(1, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(2, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(3, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(3, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(4, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(4, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(7, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(8, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(8, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 1), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(10, 1), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(10, 3), new TileContent(TileContent.Type.Block, 0)}
			}, 7, 13, 4
		));

		// Level 25 has five Slave tiles, numbers 59 to 63, and twenty-two Block tiles, the most
		// Block tiles of any level. Its trailing values are 7, 14 and 4. Because 25 is the highest
		// key, it is the level that Last reports.
		levelMap.Add(25, new LevelInfo(
			25, "City of freedom", "Final Stage! It is easy to become frightened and slaves here",
			new Dictionary<TilePosition, int>()
			{
				{new TilePosition(1, 2), 0},
				{new TilePosition(2, 6), 1},
				{new TilePosition(3, 2), 2},
				{new TilePosition(9, 1), 3}
			},
			new Dictionary<TilePosition, TileContent>()
			{
				{new TilePosition(2, 3), new TileContent(TileContent.Type.Slave, 59)},
				{new TilePosition(6, 2), new TileContent(TileContent.Type.Slave, 60)},
				{new TilePosition(6, 4), new TileContent(TileContent.Type.Slave, 61)},
				{new TilePosition(9, 2), new TileContent(TileContent.Type.Slave, 62)},
				{new TilePosition(9, 5), new TileContent(TileContent.Type.Slave, 63)},
				{new TilePosition(1, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(1, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(1, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(2, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(2, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(3, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(3, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(4, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(4, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(4, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(5, 1), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(5, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(5, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(5, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(6, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(7, 6), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(8, 1), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(8, 2), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(8, 3), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(8, 5), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(9, 4), new TileContent(TileContent.Type.Block, 0)},
				{new TilePosition(10, 1), new TileContent(TileContent.Type.Block, 0)}
			}, 7, 14, 4
		));
	}

	/// <summary>
	/// A direct indexer lookup with no fallback. A number that has no entry, such as 0 or 26,
	/// throws KeyNotFoundException rather than returning null. Code that advances past the final
	/// level therefore needs to compare against Last before calling this.
	/// </summary>
	public static LevelInfo Get(int numLevel)
	{
		return levelMap[numLevel];
	}

	/// <summary>
	/// Recomputes the highest key on every call by a linear scan over all entries. The result
	/// therefore reflects any entry later added to or removed from levelMap. With the table as
	/// built above it returns 25.
	/// </summary>
	public static int Last()
	{
		// Starting at 0 means an empty table, or one holding only zero or negative keys, yields 0
		// rather than throwing.
		int max = 0;
		// Dictionary enumeration order is not guaranteed to follow insertion order. That is why
		// every key is compared, instead of taking whichever key is enumerated last.
		foreach (KeyValuePair<int, LevelInfo> pair in levelMap)
		{
			// Dictionary keys are unique, so a tie can never occur, and strict greater-than is
			// enough.
			if (pair.Key > max)
				max = pair.Key;
		}

		// Worked through with keys 1 to 25, max climbs from 0 through each key to 25, and 25 is
		// returned. Get(Last()) then yields the entry named "City of freedom".
		return max;
	}
}
