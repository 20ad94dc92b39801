/*
 * Collects path points for one dragged character and moves that character's trail renderer.
 * InitPathfinder binds the character and resets the trail. AddPoint appends points spaced far
 * enough apart, and EndPath clears the list and unbinds the character. AddPoint and EndPath need
 * InitPathfinder to have run, since they use the character and the list it sets.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pathfinder : Singleton<Pathfinder>
{
    private CharacterBehavior m_CharacterBehavior;
    public CharacterBehavior CharacterMoving
    {
        get { return m_CharacterBehavior; }
    }
    private List<Vector3> m_CurrentPath;
    private Vector3 m_LastPoint;
    private Vector3 m_TrailPoint;

    public void InitPathfinder(CharacterBehavior _CharacterBehavior)
    {
        m_CharacterBehavior = _CharacterBehavior;
        m_CurrentPath = new List<Vector3>();
        // The trail is moved to the character before being cleared, so no line is drawn from its
        // old position.
        m_CharacterBehavior.oTrailRenderer.transform.position = m_CharacterBehavior._transform.position;
        m_CharacterBehavior.oTrailRenderer.Clear();

        m_LastPoint = m_CharacterBehavior._transform.position;
    }

    public void AddPoint(Vector3 _Point, bool bMustHave)
    {
        // Starting from (0,0,0), a point at (2,0,1) is about 2.24 away and is skipped unless it is
        // a must-have point, while (3,0,0) is added.
        if (bMustHave || (Vector3.Distance(_Point, m_LastPoint) > 2.5f))
        {
            m_TrailPoint = _Point;
            // The trail is drawn 0.75 above the point, but the path keeps the point's real height.
            m_TrailPoint.y += 0.75f;
            m_CharacterBehavior.oTrailRenderer.transform.position = m_TrailPoint;
            m_CurrentPath.Add(_Point);
            m_LastPoint = _Point;

            m_CharacterBehavior.AddPath(_Point);
        }
    }
        
    public void EndPath()
    {
        m_CurrentPath.Clear();
        // CharacterMoving reads null from here until the next InitPathfinder.
        m_CharacterBehavior = null;
    }
}
