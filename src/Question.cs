/*
 * Plain data for one quiz question: its number, text, numbered options and correct option.
 */
using System.Collections.Generic;
using UnityEngine;

public class Question
{
    public string text;
    public int correct;
    public int number;
    public Dictionary<int, string> options = new Dictionary<int, string>();

	public Question(int theNumber, string theText, Dictionary<int,string> theOptions, int theCorrect){
		number = theNumber;
	    text = theText;
		correct = theCorrect;
		// Stores the caller's dictionary itself, replacing the empty one from the field
		// initializer, so later changes by the caller show here.
		options = theOptions;
	}
}
