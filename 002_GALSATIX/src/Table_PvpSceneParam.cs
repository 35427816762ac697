/*
 * PVP scene parameter row: an AI id list, decay and parameter pairs for max speed, acceleration,
 * control and nitro held as strings, and numeric scene speed and acceleration bounds.
 */
using System.Collections.Generic;

public class Table_PvpSceneParam : Table_DataBase
{
	public int			tableId;

	public List<int>	listAI;

	public string		maxSpeedDecay;
	public string		maxSpeedParam;

	public string		accDecay;
	public string		accParam;

	public string		controlDecay;
	public string		controlParam;

	public string		n2oDecay;
	public string		n2oParam;

	public float		sceneMinSpeed;
	public float		sceneMaxSpeed;
	public float		sceneN2OSpeed;
	public float		sceneMinAcc;
	public float		sceneMaxAcc;
}
