/*
 * Language codes: N comes first at value zero, followed by nine two-letter identifiers.
 */
using UnityEngine;

	public enum LanguageCode
	{
		N,
		CS,
		DE,
		EN,
		ES,
		FR,
		IT,
		PL,
		PT,
		SK
	}
