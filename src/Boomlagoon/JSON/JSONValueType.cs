/*
 * Lists the six kinds of value a JSON document can hold.
 */
using System;
using UnityEngine;
using Boomlagoon.JSON;

namespace Boomlagoon.JSON
{
	public enum JSONValueType
	{
		String,
		Number,
		Object,
		Array,
		Boolean,
		Null
		
	}
}
