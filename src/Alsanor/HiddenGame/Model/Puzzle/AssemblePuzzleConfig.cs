/*
 * Assembly puzzle setup: a list of pieces, each with a name, current and start positions, a depth
 * and a list of strings for its connected pieces.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.HiddenGame.Model.Puzzle {
    public class AssemblePuzzleConfig : PuzzleConfig
    {
		public List<AssemblyPiece> Pieces = new List<AssemblyPiece>();
    }
}

public class AssemblyPiece
{
	public string Name;
	public float positionX;
	public float positionY;
	public float startPosX;
	public float startPosY;
	public int depth;
	public List<String> connectedPieces = new List<String>();
}
