/*
 * Holds the data for one CupGameStatePanel row, whose rank uses codes -2, -1, 0 and positive
 * values.
 */
using UnityEngine;

public class CupState
{
    public string	name;
    public int		rank;
    public string	state;
    public string	state2;
    public int		id		= 0;
    public int		phase	= 0;   
}
