/*
 * Holds a life value that the setter always keeps between 1 and 100; addLife and subtractLife go
 * through that setter.
 */
using UnityEngine;

public class HeavyCoat : MonoBehaviour
{
    /// <summary>
    /// Starts at 0 because the field default does not pass through the setter; any write through
    /// LifeValue clamps it to at least 1.
    /// </summary>
    private int m_lifeValue;
    private int m_maxLifeValue = 100;

    public int LifeValue
    {
        get
        {
            return m_lifeValue;
        }
        set
        {
            // For example, 80 plus 30 is stored as 100, and 5 minus 10 is stored as 1.
            if(value < 1)
            {
                m_lifeValue = 1;
            }
            else if(value > m_maxLifeValue)
            {
                m_lifeValue = m_maxLifeValue;
            }
            else
            {
                m_lifeValue = value;
            }
        }
    }

    public void addLife(int life)
    {
        LifeValue += life;
    }

    public void subtractLife(int life)
    {
        LifeValue -= life;
    }

    public int getLifeValue()
    {
        return m_lifeValue;
    }
}
