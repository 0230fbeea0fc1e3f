/*
 * Stores field parameters by string id in one private container and reads them back through typed
 * getters. Each getter first sets its out value to a fallback (false, int.MinValue,
 * short.MinValue, null or DateTime.MinValue). It then returns false if the id is missing or the
 * stored value is not of the expected type, so a caller can tell a missing or mistyped parameter
 * from a real value.
 */
using System;

using Telviro.Interfaces.Common.CommonControls.Base;

using Telviro.Common.Base.BasicTypes;
using Telviro.Common.Base.Collections;
using Telviro.Common.Base.CoreUtils;



namespace Telviro.Common.Layers.UserInterfaceLogic.ConfigurableFieldsForm
{
public class CFieldConfiguration: IFieldConfiguration
{
	//
	// Contructor
	//


	//
	// Metody IFieldConfiguration
	//
	public void
	AddFieldParam(string i_sId, object i_oValue)
	{
		m_oContainer.SetParam(i_sId, i_oValue);
	}

	public bool
	GetBool(string i_sId, out bool o_bValue)
	{
		o_bValue = false;

		object oValue;
		if(!m_oContainer.GetParam(i_sId, out oValue))
			return false;

		if(!(oValue is bool))
			return false;

		o_bValue = (bool)oValue;
		return true;

	}

	public bool
	GetInt(string i_sId, out int o_nValue)
	{
		o_nValue = int.MinValue;

		object oValue;
		if(!m_oContainer.GetParam(i_sId, out oValue))
			return false;
		
		// A stored short is accepted as well as an int and widened by Convert.ToInt32, so a value
		// added as (short)5 reads back as 5 with true; a boxed long or byte still returns false.
		if(!(oValue is int || oValue is short))
			return false;
	
		o_nValue = Convert.ToInt32(oValue);
		return true;
	}

	public bool
	GetShort(string i_sId, out short o_nValue)
	{
		o_nValue = short.MinValue;

		object oValue;
		if(!m_oContainer.GetParam(i_sId, out oValue))
			return false;
		
		// Unlike GetInt, no conversion is done here: a value stored as the int 5 fails this check
		// and returns false.
		if(!(oValue is short ))
			return false;
	
		o_nValue = (short)oValue;
		return true;
	}

	public bool
	GetString(string i_sId, out string o_sValue)
	{
		o_sValue = null;
		
		object oValue;
		if(!m_oContainer.GetParam(i_sId, out oValue))
			return false;
		
		if(!(oValue is string ))
			return false;
	
		o_sValue = (string)oValue;
		return true;
	}

	public bool
	GetDateTime(string i_sId, out DateTime o_tmValue)
	{
		o_tmValue = DateTime.MinValue;

		object oValue;
		if(!m_oContainer.GetParam(i_sId, out oValue))
			return false;
		
		if(!(oValue is DateTime ))
			return false;
	
		o_tmValue = (DateTime)oValue;
		return true;
	}

	public bool
	GetObject(string i_sId, out object o_oValue)
	{
		o_oValue = null;

		object oValue;
		if(!m_oContainer.GetParam(i_sId, out oValue))
			return false;
		
		// There is no type check, so whatever value the container returns for the id is passed
		// through with true.
		o_oValue = oValue;
		return true;
	}


	// Members

	private readonly CParamsContainer	m_oContainer	= new CParamsContainer(100, false, false);
}
}
