/*
 * Column and row of a board cell; GetKey joins row then column, so row 3, column 5 gives "35".
 */
using UnityEngine;
using UnityEngine.UI;


public class TilePosition
{
	public TilePosition(int column, int row){
		c = column;
		r = row;
	}

	public int c = 1;
	public int r = 1;

	public string GetKey(){
		return string.Concat(r, c);
	}

}
