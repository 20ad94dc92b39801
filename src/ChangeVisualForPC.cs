/*
 * Holds one inspector-set name; its empty Start gives it no behaviour of its own.
 */
using UnityEngine;

public class ChangeVisualForPC : MonoBehaviour
{
    public string   m_NamePC;
	
    void Start()
    {
    }
}
