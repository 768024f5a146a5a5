using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Library/Scoring/Score Keeper")]
public class ScoreKeeper : MonoBehaviour
{
	//Vars
	[HideInInspector]	public DataScores		scoresGame;
	[HideInInspector]	public DataScores		scoresLevel;
		public				bool					debug;
		public				int						normalize	=50;	//Points are always divisible by this number
		public				ScoreDisplayFormat	defaultFormat =	ScoreDisplayFormat.Default;
		public				ScoreCombo[]			combos =			new ScoreCombo[] { new ScoreCombo() };
		//Extra Scoring data
		private				Hashtable				comboLookup		=	new Hashtable();
		//text descriptions
		public				ScoreText[]				descriptions;
		//bonuses
		public				DataScoreBonus[]		bonuses;
		private				Hashtable				descriptionsLookup =	new Hashtable();
		private				Hashtable				bonusesLookup =	new Hashtable();
		//Auto-Functionality/Events
		[HideInInspector] public GameObject	manager;//should respond to events defined below
		[System.NonSerialized]
						public static ScoreKeeper	instance;
		[HideInInspector]
						public string				levelID =	string.Empty;
	//Init
	public virtual void Awake() {		//be sure to use the Awake event so this data is already processed when Start is called
		// A duplicate destroys its own object, so only the first keeper's lookups are built.
		if (instance)	Destroy(gameObject);
		else {
			DontDestroyOnLoad(this);
			instance = this;
			//Load combo types
			foreach (ScoreCombo combo in combos)		comboLookup[combo.type] = combo;
			//Load descriptions
			foreach (ScoreText description in descriptions)	descriptionsLookup[description.type+"-"+description.variant] = description;
			//Load bonuses
			foreach (DataScoreBonus bonus in bonuses)	{
				bonusesLookup[bonus.name] = bonus;
				//Set up their descriptions
				ScoreText text	= new ScoreText();
				text.type		= "bonus";
				text.variant	= bonus.name;
				text.description	= bonus.display;
				text.extra			= bonus.description;
				// Bonus texts use the key bonus-name, the same key ScoreEvent builds from type
				// bonus and the bonus name.
				descriptionsLookup["bonus-"+bonus.name]	= text;
			}
			// Scores are created here so they exist before any Start or Update reads them.
			NewGame();
		}
	}
	/// <summary>
	/// A duplicate also registers here, because Destroy only takes effect at the end of the frame.
	/// </summary>
	public virtual void Start() 
	{	Messenger.use.Listen("game", this);	}	//Make sure that the game is listening
	//Actions
	public virtual void NewGame()
	{	scoresGame		= new DataScores(this);		NewLevel();	}
	public virtual void NewLevel()
	{	scoresLevel	= new DataScores(this);		for (int i=0;i<combos.Length;i++){
		combos[i].currentCombo	= 0;			combos[i].currentTime	= 0;		}	}
	//Add score events
	public virtual object GetCombo(string type)
	{	return comboLookup[type];	}
	public virtual string GetDescription(string type)
	{	return GetDescription(type,string.Empty);	}
	public virtual string GetDescription(string type, string variant)
	{
		var text = (descriptionsLookup[type+"-"+variant] as ScoreText)			;
		// Falls back to the capitalized variant, or to type when variant is empty.
		return (text!=null) ? text.description : Helpers.Capitalize((variant!=string.Empty)?variant:type);
	}
	public virtual string GetExtraText(string type)
	{	return GetExtraText(type,string.Empty);	}
	public virtual string GetExtraText(string type, string variant)
	{
		var text = (descriptionsLookup[type+"-"+variant] as ScoreText)			;
		return (text!=null) ? text.extra : string.Empty;
	}
	//Default function
	public virtual DataScoreEvent ScoreEvent(string type, string variant, int points)
	{	return ScoreEvent(type,variant,points,Vector3.zero);	}
	//Score a point!
	public virtual DataScoreEvent ScoreEvent(string type, string variant, int points, Vector3 position)
	{
		//If this combo is being tracked, process its additional properties/factors
		ScoreCombo comboCurrent	= (null);
		if (comboLookup[type] != null)
		{
			comboCurrent	= (comboLookup[type] as ScoreCombo);
			// The count goes up before the time is worked out, so the new count drives the
			// degrade.
			comboCurrent.currentCombo++;
			//Increase the time
			float time		= comboCurrent.GetTimeIncrease();
			comboCurrent.AddTime(time);
			//process effect to others
			float timeOther	= (time * comboCurrent.influenceOthers);
	            foreach (ScoreCombo i in  combos)
	                if (i!=comboCurrent)		if (i.currentCombo>0) i.AddTime(timeOther*i.influencedByOthers);
			//Get the magnifer
			float magnifierTotal = comboCurrent.GetMagnifierSame();
            // With the defaults, this combo at 2 and another at 1 give 0.75*2 + 0.25*1 = 1.75, and
            // 1.75^0.7 is about 1.48.
            foreach (ScoreCombo i in  combos)
                if (i!=comboCurrent) 
					if (i.currentCombo>0)
						magnifierTotal +=  i.GetMagnifierToOthers()*
										   comboCurrent.GetMagnifierFromOthers();
			// The power applies to the whole sum, so a lone first hit gives 0.75^0.7, about 0.82,
			// below full points.
			magnifierTotal = Mathf.Pow(magnifierTotal,comboCurrent.magnifierPow);
			//multiply
			points = (int)(points * magnifierTotal);
		}
		else if (type!="bonus") Debug.LogWarning (string.Format("Tried to score an unknown combo type: '{0}'",type));
		//Normalize the points
		if (normalize != 0)	{		points	/= normalize;		points	*= normalize;	}	//ie. 55 points / 50 = 1, * 50 = 50 points!
		//Save where this event was called (Last Combo or regular)
		int currentCombo	=	(comboCurrent==null) ? 0 : comboCurrent.currentCombo;
		//Make the event
		var eventCurrent	= new DataScoreEvent(type,variant,points,currentCombo,position,scoresLevel.time,scoresGame.time,levelID);
		//Save it
		scoresGame.AddEvent(eventCurrent);
		// The same event object goes into both scopes and the combo.
		scoresLevel.AddEvent(eventCurrent);
		if (comboCurrent!=null)
			comboCurrent.AddEvent(eventCurrent);
		//return its data, return the actual score event!
		return eventCurrent;
	}
	//score a bonus
	public virtual DataScoreEvent Bonus(string name)
	{
		if (Global.instance.debug)	Debug.Log("Scoring Bonus: "+name);
		var scoreBonus = (bonusesLookup[name] as DataScoreBonus);
		if (scoreBonus == null)
		{
			Debug.LogWarning("No bonus found: "+name);
			return null;
		}
		return Bonus(name,scoreBonus.points);
	}
	public virtual DataScoreEvent Bonus(string name, int points)
	{
		if (bonusesLookup[name] == null)			Debug.LogWarning("Scoring an unknown bonus: "+name);
		return ScoreEvent("bonus",name,points);
	}
	//Major Events
	public virtual void Update()
	{
		//update time!
		scoresLevel.time	+=	Time.deltaTime;		scoresGame.time	+=	Time.deltaTime;
		//For each combo, decrease the time, check expiration
		float time		;
		foreach (ScoreCombo c in combos)
		{
			time					= c.currentTime;
			// Time counts down in scaled time and stops at zero.
			c.currentTime			-= Time.deltaTime;
			if (c.currentTime < 0)	c.currentTime	= 0;
			//Notify
			if (!Mathf.Approximately(time,0) && Mathf.Approximately(c.currentTime,0))
			{	if (manager)	manager.SendMessage("Score_ComboDone",c,SendMessageOptions.DontRequireReceiver);	c.Reset();	}
		}
		if (debug)	ShowDebug();
	}
	public virtual void SendLevelLog()
	{
		// The log joins each event's ToString with a trailing bar.
		string scoreString	=	string.Empty;	foreach (DataScoreEvent ev in scoresLevel.scoreEvents)
				scoreString	+=	ev.ToString()+"|";
		//Send to player
		EvvivanForm form =	Evvivan.GetForm();
		form.AddField("gamelogid",Evvivan.instance.gameLogID);
		form.AddField("scorelog",scoreString);
		form.Submit("player_game_log");
	}
	public virtual void ShowDebug()
	{
		if (!Global.instance.debug)	return;
		DebugWatch.Begin("ScoreKeeper");
		DebugWatch.Add("Score Game",	scoresGame.total);
		DebugWatch.Add("Score Level",	scoresLevel.total);
		foreach (ScoreCombo c in combos)	c.ShowDebug();
		DebugWatch.End();
		scoresGame.ShowDebug("ScoreKeeper Game");
		scoresLevel.ShowDebug("ScoreKeeper Level");
	}
	//for missed updates
	public virtual void _NewGame(MessageNewGame msg){
		NewGame();
	}
	public virtual void _NewLevel(MessageNewLevel msg) {
		NewLevel();
	}
}
