/// <summary>
/// Copies the current pose.
/// </summary>
public class PlayerAnimationPoseSaver : PlayerAnimationPoseBase
{
    /// <summary>
    /// Records the whole subtree recursively, one saver per child in child-index order, so the
    /// snapshot follows the hierarchy as it is at construction.
    /// </summary>
    public PlayerAnimationPoseSaver(UnityEngine.Transform RootBone)
    {
		// copy local transform
		m_pos = RootBone.localPosition;
		m_rot = RootBone.localRotation;
		m_scale = RootBone.localScale;
		
		// copy local transforms of children
		m_children = new PlayerAnimationPoseSaver[RootBone.childCount];
		
		for (int i = 0; i < RootBone.childCount; ++ i)
		{
			m_children[i] = new PlayerAnimationPoseSaver(RootBone.GetChild(i));
		}
	}
	
	public override void Apply(UnityEngine.Transform RootBone)
	{
		// apply copied transformation
		RootBone.localPosition = m_pos;
		RootBone.localRotation = m_rot;
		RootBone.localScale = m_scale;
		
		// apply transformations of children
		for (int i = 0; i < m_children.Length; ++ i)
		{
			// Children are matched only by index, so Apply expects the same child order. A target
			// with fewer children makes GetChild throw, and extra children are left unchanged.
			m_children[i].Apply(RootBone.GetChild(i));
		}
	}
	
	private UnityEngine.Vector3 m_pos;
	private UnityEngine.Quaternion m_rot;
	private UnityEngine.Vector3 m_scale;
	
	private PlayerAnimationPoseSaver[] m_children;
}
