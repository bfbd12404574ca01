/*
 * Singleton that abbreviates large numbers into short display strings with a magnitude suffix.
 */
using UnityEngine;

public class CurrencyConverter : MonoBehaviour
{

	  public static CurrencyConverter instance;

    public static CurrencyConverter Instance
    {
	      get
	      {
		        return instance;
	      }
    }

    void Awake()
	  {
        CreateInstance();
	  }

    private void CreateInstance()
    {
	      // Only the first instance to wake claims the static slot; later ones leave it unchanged.
	      if(instance == null)
            instance = this;
    }

    /// <summary>
    /// Uses the largest suffix whose threshold the value reaches and prints the quotient with two
    /// decimals. For example, 1,500,000 becomes "1.50 M" and 2,000 becomes "2.00 K". Values below
    /// 1,000 use the default float text, so 999 stays "999".
    /// </summary>
    public string GetCurrencyIntoString(float valueToConvert, bool currencyPerSec = false, bool CurrencyPerClick = false)
    {
        string currencyText;

        if(valueToConvert >= 1000000000000000.0f)
            currencyText =  ((valueToConvert / 1000000000000000L).ToString("f2") + " Q");
  	    else if (valueToConvert >= 1000000000000.0f)
    		currencyText =  ((valueToConvert / 1000000000000L).ToString("f2") + " T");
    	else if (valueToConvert >= 1000000000.0f)
		    currencyText = ((valueToConvert / 1000000000).ToString("f2") + " B");
  	    else if (valueToConvert >= 1000000.0)
    		currencyText = ((valueToConvert / 1000000).ToString("f2") + " M");
    	else if (valueToConvert >= 1000.0f)
    		currencyText = ((valueToConvert / 1000).ToString("f2") + " K");
    	else
    		currencyText = (string.Empty + valueToConvert);
        return currencyText;
  	}

}
