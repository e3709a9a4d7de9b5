/*
 * Captures every message Unity logs, from Start until Clear, into capped per-type lists and one
 * combined list in arrival order. OnMessage also appends each message whose type maps to the
 * selected Level to a text that OnGUI draws on screen; setting Level empties those texts.
 * GetLogStr builds text from the caches instead, either for one level or for the newest messages
 * of all types.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class LogManager : MonoBehaviour {

	/// <summary>
	/// Running number given to each message; trimming uses it to find the same entry in m_listLogs.
	/// </summary>
	int m_index = 0;

	List<LogInfo> m_listLogs = new List<LogInfo>();

	Dictionary<LogType, List<LogInfo>> m_logs = new Dictionary<LogType, List<LogInfo>>();

	private int m_logCacheCount = 20;

	/// <summary>
	/// Static so the static methods can read it; with None, no message type is ever appended to the
	/// on-screen text.
	/// </summary>
	static LogLevel m_level = LogLevel.None;
	public LogLevel Level
	{
		get { return m_level; }
		set 
		{ 
			m_level = value; 
			// Keys are copied first because assigning entries while enumerating Keys would throw.
			foreach(LogLevel key in new List<LogLevel>(m_logStrs.Keys))
			{
				m_logStrs[key] = string.Empty;
			}
		}
	}
	
	private Dictionary<LogLevel, string> m_logStrs = new Dictionary<LogLevel, string>();

	void Start()
	{
		Application.logMessageReceived += OnMessage;
	}
	public void Clear()
	{
		Application.logMessageReceived -= OnMessage;
	}

	void OnGUI()
	{
		GUIStyle tmpStyle = new GUIStyle();
		tmpStyle.normal.background = null;    //这是设置背景填充的  
		tmpStyle.normal.textColor = Color.black;   //设置字体颜色的  
		tmpStyle.fontSize = 30;       //当然，这是字体大小  

		// Shows the text OnMessage builds for the current level, which holds only messages of that
		// level, so with the default None the label stays empty.
		string logStr;
		m_logStrs.TryGetValue(m_level, out logStr);
		GUI.Label(new Rect(0, 5, 1080, 1920), logStr, tmpStyle);

	}
	
	void FileCB(params object[] datas)
	{
		return;
	}

	public static void Log(object message)
	{
		if (m_level.Equals(LogLevel.None))
		{
			return;
		}
		if (m_level.Equals(LogLevel.Log))
		{
            return;
		}
	}

	public static void Warning(object message)
	{
		return;
	}
	public static void Error(object message)
	{
		return;
	}

	LogLevel TypeToLevel (LogType type)
	{
		// With All selected, every type maps to All, so one text collects messages of every type.
		if (m_level.Equals(LogLevel.All)) 
		{
			return LogLevel.All;
		}
		switch (type)
		{
			case LogType.Error:
				return LogLevel.Error;
			case LogType.Exception:
				return LogLevel.Exception;
			case LogType.Log:
				return LogLevel.Log;
			case LogType.Warning:
				return LogLevel.Warning;
			default :
				return LogLevel.Log;
		}
	}
	
	LogType LevelToType(LogLevel level)
	{
		switch (level)
		{
			case LogLevel.Error:
				return LogType.Error;
			case LogLevel.Exception:
				return LogType.Exception;
			case LogLevel.Log:
				return LogType.Log;
			case LogLevel.Warning:
				return LogType.Warning;
			default :
				return LogType.Log;
		}
	}

	void OnMessage(string message, string statck, LogType type)
	{
		m_index ++;

		if (!m_logs.ContainsKey(type))
		{
			m_logs[type] = new List<LogInfo>();
		}

		LogInfo log = new LogInfo();
		log.Index = m_index;
		log.Content = message;
		log.Stack = statck;
		//日志信息添加到容器中
		m_logs[type].Add(log);
		m_listLogs.Add(log);

		// When a type holds more than 20 entries, its oldest one is dropped from both lists.
		// Example: the 21st warning removes the first warning here and, found by its index, in
		// m_listLogs, so the combined list keeps at most 20 of each type.
		if (m_logs[type].Count > m_logCacheCount)
		{
			int i = GetListIndex(m_logs[type][0].Index);
			if (i >= 0)
			{
				m_listLogs.RemoveAt(i);
			}
			m_logs[type].RemoveAt(0);
		}

		LogLevel level = TypeToLevel(type);
		
		if (! m_level.Equals(level)) return;
		
		//日志存储
		if (m_logStrs.ContainsKey(level))
		{
			// This text is not trimmed with the caches; only setting Level empties it.
			m_logStrs[level] = string.Format("{0}\n{1}", m_logStrs[level], message);
		}
		else 
		{
			m_logStrs[level] = message;
		}
	}

	
	public string GetLogStr(LogLevel level)
	{
		if (level.Equals(LogLevel.All))
		{
			string log = string.Empty;
			int count = 0;
			// Walks back from the newest entry, so the text lists at most 20 messages, newest
			// first, each with its stack right after the content.
			for (int i = m_listLogs.Count - 1; i >= 0; i --)
			{
				if (count >= m_logCacheCount)
				{
					break;
				}
				log = string.Format("{0}\n{1}{2}", log, m_listLogs[i].Content, m_listLogs[i].Stack);
				count ++;
			}
			return log;
		}
		return GetLogStrByLevel(level);
	}

	string GetLogStrByLevel(LogLevel level)
	{
		// Levels with no matching type, such as None, fall back to Log here, so they return the
		// Log messages.
		LogType type = LevelToType(level);
		if (m_logs.ContainsKey(type))
		{
			string tmpLog = string.Empty;
			for (int i = 0; i < m_logs[type].Count; i++)
			{
				// Only exception entries carry their stack, after a --- separator.
				if (level != LogLevel.Exception)
				{
					tmpLog = string.Format("{0}\n{1}", tmpLog, m_logs[type][i].Content);
				}
				else
				{
					tmpLog = string.Format("{0}\n{1}---{2}", tmpLog, m_logs[type][i].Content, m_logs[type][i].Stack);
				}
			}

			return tmpLog;
		}
		return string.Empty;
	}

	int GetListIndex(int logIndex)
	{
		for (int i = 0; i < m_listLogs.Count; i++) 
		{
			LogInfo info = m_listLogs[i];
			if (info.Index.Equals(logIndex))
			{
				return i;
			}
		}
		return -1;
	}
}
