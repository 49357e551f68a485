/// <summary>
/// Puts one of six known character skeletons into a fixed pose by writing hard-coded local
/// rotations, and for most bones local positions, onto a chain of bones. The caller passes the hip
/// or pelvis bone, whose name picks the table to use, and every other bone is reached from it
/// through GetChild with fixed child indices. Each branch writes absolute local values, so the
/// result does not depend on the previous pose, except for bones or position channels that a branch
/// leaves alone. A name that matches no branch only logs an error.
/// </summary>
public class PlayerAnimationPoseRoll : PlayerAnimationPoseBase
{
	/// <summary>
	/// The name comparison is exact and case-sensitive, so a bone whose name differs in any
	/// character falls through to the error branch. A null HipsBone throws on the first name check,
	/// before any bone is written. Every lookup below uses GetChild with a hard-coded index, which
	/// throws when the index is out of range. Bones assigned earlier in the same branch keep their
	/// new values, so a rig whose child order differs ends up only partly posed.
	/// </summary>
	public override void Apply(UnityEngine.Transform HipsBone)
	{
		if (HipsBone.name == "DEF-hips")
		{
			// Each assignment sets only that bone's own local values, so within a branch they do
			// not affect one another; order matters only in that a parent must be fetched before
			// its children. Setting localEulerAngles makes Unity rebuild localRotation from the
			// three angles, so reading the property back can give an equivalent but different
			// triple.
			HipsBone.localEulerAngles = new UnityEngine.Vector3(0, 102.3332f, 0);
			HipsBone.localPosition = new UnityEngine.Vector3(-0.04360801f, 3.292313E-09f, 0.797821f);
			
			// particle applier
			UnityEngine.Transform ParticleBone = HipsBone.GetChild(0);
			
			// ParticleBone is child 0 of the hips and the parent of CoreBone. The core in turn
			// holds the head at index 0, the shoulders at 1 and the right upper arm at 2.
			ParticleBone.localEulerAngles = new UnityEngine.Vector3(0, 6.576635f, 0);
			ParticleBone.localPosition = new UnityEngine.Vector3(-0.1405876f, 1.061396E-08f, -1.022874E-05f);

			// core
			UnityEngine.Transform CoreBone = ParticleBone.GetChild(0);

			CoreBone.localEulerAngles = new UnityEngine.Vector3(0, 0.02012858f, 0f);
			CoreBone.localPosition = new UnityEngine.Vector3(-0.1256111f, 9.483438E-09f, -1.533799E-06f);

			// head
			UnityEngine.Transform HeadBone = CoreBone.GetChild(0);

			HeadBone.localEulerAngles = new UnityEngine.Vector3(1.60092e-05f, 20.95387f, 0f);
			HeadBone.localPosition = new UnityEngine.Vector3(-0.252249f, 1.904385E-08f, -0.001740304f);

			// head particle applier
			UnityEngine.Transform HeadParticleBone = HeadBone.GetChild(0);

			HeadParticleBone.localEulerAngles = new UnityEngine.Vector3(0f, 4.77027f, 1.008622E-05f);
			HeadParticleBone.localPosition = new UnityEngine.Vector3(-0.08396286f, 6.338485E-09f, -2.969303E-06f);

			// shoulders
			UnityEngine.Transform ShouldersBone = CoreBone.GetChild(1);
			
			ShouldersBone.localEulerAngles = new UnityEngine.Vector3(0.03398019f, 277.3187f, 46.92442f);
			ShouldersBone.localPosition = new UnityEngine.Vector3(-0.1993676f, -0.014457f, 0.08046473f);
			
			// left upper arm
			UnityEngine.Transform LeftUpperArmBone = ShouldersBone.GetChild(0);
			
			// LeftUpperArmBone is child 0 of ShouldersBone, so the shoulders' rotation carries
			// over onto the whole left arm in addition to the arm's own values.
			LeftUpperArmBone.localEulerAngles = new UnityEngine.Vector3(349.9252f, 14.10137f, 130.821f);
			LeftUpperArmBone.localPosition = new UnityEngine.Vector3(-0.1410709f, -0.006933125f, -0.001620411f);

			// left forearm
			UnityEngine.Transform LeftForearmBone = LeftUpperArmBone.GetChild(0);

			LeftForearmBone.localEulerAngles = new UnityEngine.Vector3(4.939152f, 117.3613f, 349.6072f);
			LeftForearmBone.localPosition = new UnityEngine.Vector3(-0.2268356f, 4.734657E-05f, 2.304839E-05f);
			
			// right upper arm
			UnityEngine.Transform RightUpperArmBone = CoreBone.GetChild(2);
			
			// RightUpperArmBone is child 2 of CoreBone, a sibling of ShouldersBone rather than its
			// child, so the shoulders' 46.92-degree z turn does not reach the right arm.
			RightUpperArmBone.localEulerAngles = new UnityEngine.Vector3(359.9692f, 277.3156f, 313.0969f);
			RightUpperArmBone.localPosition = new UnityEngine.Vector3(-0.1993687f, 0.01445704f, 0.08046477f);

			// right forearm
			UnityEngine.Transform RightForearmBone = RightUpperArmBone.GetChild(0);
			
			RightForearmBone.localEulerAngles = new UnityEngine.Vector3(17.46558f, 0.155516f, 236.6097f);
			RightForearmBone.localPosition = new UnityEngine.Vector3(-0.1407307f, 0.006973553f, -0.001519349f);
			
			// right hand
			UnityEngine.Transform RightHandBone = RightForearmBone.GetChild(0);
			
			// Only the right side gets a hand rotation in this branch. No left hand bone is
			// fetched, so the left hand keeps whatever local values it had before the call.
			RightHandBone.localEulerAngles = new UnityEngine.Vector3(355.9069f, 91.12537f, 354.8052f);
			RightHandBone.localPosition = new UnityEngine.Vector3(-0.2271082f, -2.426006E-05f, -7.162787E-06f);
			
			// left thigh
			UnityEngine.Transform LeftThighBone = HipsBone.GetChild(1);

			// The legs hang directly off the hips at indices 1 and 2, after ParticleBone at index
			// 0. Each shin is the first child of its thigh.
			LeftThighBone.localEulerAngles = new UnityEngine.Vector3(0.0304969f, 93.62576f, 8.518405f);
			LeftThighBone.localPosition = new UnityEngine.Vector3(-0.0551851f, -0.07742116f, 0.0225448f);
			
			// left shin
			UnityEngine.Transform LeftShinBone = LeftThighBone.GetChild(0);
			
			LeftShinBone.localEulerAngles = new UnityEngine.Vector3(5.574904f, 90.63997f, 9.506196f);
			LeftShinBone.localPosition = new UnityEngine.Vector3(-0.2989894f, 7.078093E-07f, -2.521405E-05f);
			
			// right thigh
			UnityEngine.Transform RightThighBone = HipsBone.GetChild(2);

			RightThighBone.localEulerAngles = new UnityEngine.Vector3(359.9585f, 93.47766f, 351.4816f);
			RightThighBone.localPosition = new UnityEngine.Vector3(-0.05518183f, 0.07742107f, 0.02254551f);
			
			// right shin
			UnityEngine.Transform RightShinBone = RightThighBone.GetChild(0);
			
			RightShinBone.localEulerAngles = new UnityEngine.Vector3(355.1796f, 90.83154f, 349.9527f);
			RightShinBone.localPosition = new UnityEngine.Vector3(-0.2991392f, -5.651523E-07f, -2.541776E-05f);
			
		}
		else if (HipsBone.name == "Bip001 Pelvis")
		{
			// This branch writes a position only for the pelvis itself, so every bone below it
			// keeps the local position it had before the call. An x angle of -90 is the same
			// rotation as 270.
			HipsBone.localEulerAngles = new UnityEngine.Vector3(-90, 111.854f, 0);
			HipsBone.localPosition = new UnityEngine.Vector3(0.08080736f, -0.002177119f, -1.282511f);
			
			// ParticleContainer
			UnityEngine.Transform ParticleBone = HipsBone.GetChild(0);

			// All limbs and the spine of this rig are reached through ParticleBone at child index
			// 0. Its index 0 leads to the TailBack chain, index 1 to FrontLeft and index 2 to
			// Chest.
			ParticleBone.localEulerAngles = new UnityEngine.Vector3(-0.0002288818f, 0f, 0f);
			

			// back legs and tail
			UnityEngine.Transform TailBack = ParticleBone.GetChild(0);
			
			TailBack.localEulerAngles = new UnityEngine.Vector3(-3.182556f, 175.5679f, -95.61179f);

			UnityEngine.Transform TailMiddle = TailBack.GetChild(0);
			
			TailMiddle.localEulerAngles = new UnityEngine.Vector3(6.231918f, 4.965652f, 144.7796f);


			// front legs
			UnityEngine.Transform FrontLeft = ParticleBone.GetChild(1);
			
			FrontLeft.localEulerAngles = new UnityEngine.Vector3(3.182388f, -175.5678f, -95.61185f);

			UnityEngine.Transform FrontRight = FrontLeft.GetChild(0);
			
			// FrontRight is fetched as the first child of FrontLeft, so its rotation composes with
			// FrontLeft's as a two-bone chain rather than acting as a separate sibling.
			FrontRight.localEulerAngles = new UnityEngine.Vector3(-6.231689f, -4.965698f, 144.7796f);
			
			
			// spine
			UnityEngine.Transform Chest = ParticleBone.GetChild(2);

			// Chest, Neck, Head and ShouldersMiddle form a straight chain of first children with x
			// and y angles near zero, so their z turns add up. For example, -20.64 - 26.86 - 5.11
			// - 14.06 gives about -66.67 degrees at ShouldersMiddle relative to ParticleBone.
			Chest.localEulerAngles = new UnityEngine.Vector3(0.0009307861f, -9.155273e-05f, -20.63603f);

			UnityEngine.Transform Neck = Chest.GetChild(0);

			Neck.localEulerAngles = new UnityEngine.Vector3(0.0004119873f, -0.0001525879f, -26.85872f);
			

			UnityEngine.Transform Head = Neck.GetChild(0);

			Head.localEulerAngles = new UnityEngine.Vector3(0f, 1.525879e-05f, -5.113113f);
			
			// shoulders
			UnityEngine.Transform ShouldersMiddle = Head.GetChild(0);

			ShouldersMiddle.localEulerAngles = new UnityEngine.Vector3(0f, 3.051758e-05f, -14.06128f);

			UnityEngine.Transform TopChest = ShouldersMiddle.GetChild(0);

			TopChest.localEulerAngles = new UnityEngine.Vector3(1.525879e-05f, 3.051758e-05f, -39.99754f);


			// left arm
			UnityEngine.Transform TopLeft = ShouldersMiddle.GetChild(1);

			TopLeft.localEulerAngles = new UnityEngine.Vector3(10.21091f, -64.63321f, -168.3843f);

			UnityEngine.Transform MiddleLeft = TopLeft.GetChild(0);

			MiddleLeft.localEulerAngles = new UnityEngine.Vector3(31.54298f, -59.22346f, 81.29617f);

			UnityEngine.Transform BottomLeft = MiddleLeft.GetChild(0);

			BottomLeft.localEulerAngles = new UnityEngine.Vector3(-26.73889f, 5.049149f, 131.6217f);
			
			
			// right arm
			UnityEngine.Transform TopRight = ShouldersMiddle.GetChild(2);

			TopRight.localEulerAngles = new UnityEngine.Vector3(-10.34839f, 64.58173f, -170.0287f);

			UnityEngine.Transform MiddleRight = TopRight.GetChild(0);

			MiddleRight.localEulerAngles = new UnityEngine.Vector3(-32.5571f, 63.36531f, 78.8866f);

			UnityEngine.Transform BottomRight = MiddleRight.GetChild(0);

			BottomRight.localEulerAngles = new UnityEngine.Vector3(28.52293f, -5.002563f, 131.5957f);
			
		}
		else if (HipsBone.name == "joint_Pelvis")
		{
			// For this rig the pelvis has two children: index 0 starts the front-leg tree and
			// index 1 the tail chain, under whose last bone the back legs and spine hang. Only the
			// pelvis gets a position.
			HipsBone.localEulerAngles = new UnityEngine.Vector3(0, -90, -0.6720581f);
			HipsBone.localPosition = new UnityEngine.Vector3(4.099769E-17f, 1.065581f, 0.01249955f);
			
			// front legs
			UnityEngine.Transform LeftFrontUpper = HipsBone.GetChild(0);

			// For a rotation, -180 and 180 are the same angle on z, and -90 on y is the same as
			// 270.
			LeftFrontUpper.localEulerAngles =  new UnityEngine.Vector3(0.6720581f, -90f, -180);
			
			UnityEngine.Transform LeftFrontLower = LeftFrontUpper.GetChild(0);
			
			LeftFrontLower.localEulerAngles = new UnityEngine.Vector3(0.008102417f, -89.99576f, 73.33124f);

			UnityEngine.Transform FootLeftFront = LeftFrontLower.GetChild(0);
			
			FootLeftFront.localEulerAngles = new UnityEngine.Vector3(-0.01885986f, 0.07112122f, -122.5058f);
			

			// RightFrontUpper is child 1 of LeftFrontUpper, a sibling of LeftFrontLower, so it
			// inherits LeftFrontUpper's rotation before applying its own.
			UnityEngine.Transform RightFrontUpper = LeftFrontUpper.GetChild(1);
			
			RightFrontUpper.localEulerAngles =  new UnityEngine.Vector3(-0.008056641f, -90.00427f, 253.3312f);
			
			UnityEngine.Transform RightFrontLower = RightFrontUpper.GetChild(0);
			
			RightFrontLower.localEulerAngles = new UnityEngine.Vector3(-0.01934814f, 0.07142639f, -122.5058f);
			
			
			// back legs, tail
			UnityEngine.Transform TailUpper = HipsBone.GetChild(1);

			TailUpper.localEulerAngles = new UnityEngine.Vector3(0,0, -24.43707f);
						
			UnityEngine.Transform TailMiddle = TailUpper.GetChild(0);

			TailMiddle.localEulerAngles = new UnityEngine.Vector3(0, 0, -12.83919f);
			
			UnityEngine.Transform TailLower = TailMiddle.GetChild(0);

			// TailLower gets zero rotation, so it takes on TailMiddle's orientation exactly. Its
			// children are the back legs at 0 and 1 and Spine02 at 2. Because the tail angles are
			// pure z turns, those children start from a frame turned -24.44 - 12.84 = -37.28
			// degrees about z relative to TailUpper's parent.
			TailLower.localEulerAngles = new UnityEngine.Vector3(0, 0, 0);
			
			// back left now
			UnityEngine.Transform LeftBackUpper = TailLower.GetChild(0);
			
			LeftBackUpper.localEulerAngles =  new UnityEngine.Vector3(-82.33182f, 16.14159f, 157.1859f);
			
			UnityEngine.Transform LeftBackLower = LeftBackUpper.GetChild(0);
			
			LeftBackLower.localEulerAngles = new UnityEngine.Vector3(-61.84506f, -24.74445f, 110.1881f);

			UnityEngine.Transform FootLeftBack = LeftBackLower.GetChild(0);
			
			FootLeftBack.localEulerAngles = new UnityEngine.Vector3(1.729416f, 22.7643f, 120.6204f);
			
			// back right
			UnityEngine.Transform RightBackUpper = TailLower.GetChild(1);
			
			RightBackUpper.localEulerAngles =  new UnityEngine.Vector3(82.21664f, -18.32736f, -20.23911f);
			
			UnityEngine.Transform RightBackLower = RightBackUpper.GetChild(0);
			
			RightBackLower.localEulerAngles = new UnityEngine.Vector3(-67.46432f, -29.55771f, 71.59215f);
			
			UnityEngine.Transform FootRightBack = RightBackLower.GetChild(0);

			FootRightBack.localEulerAngles = new UnityEngine.Vector3(1.722488f, 17.04993f, 120.6178f);
			
			
			// chest/spine bones
			UnityEngine.Transform Spine02 = TailLower.GetChild(2);

			Spine02.localEulerAngles = new UnityEngine.Vector3(-0.004150391f, 0.0009155273f, -32.85327f);
			
			UnityEngine.Transform Spine03 = Spine02.GetChild(0);

			Spine03.localEulerAngles = new UnityEngine.Vector3(0.008377075f, -4.577637E-05f, -0.7610931f);
			
		}
		else if (HipsBone.name == "hip_Skl")
		{
			// This rig writes both rotation and position for every bone it touches. The hips hold
			// the spine chain at index 0 and the two clavicles at indices 1 and 2. The thighs are
			// children 1 and 2 of TailMiddle, next to TailLower at index 0.
			HipsBone.localEulerAngles = new UnityEngine.Vector3(-86.39554f, 0, 90.00006f);
			HipsBone.localPosition = new UnityEngine.Vector3(0f, 0.6381f, 0.0378f);
			
			// Bip01 Spine1
			UnityEngine.Transform TailUpper = HipsBone.GetChild(0);

			TailUpper.localEulerAngles = new UnityEngine.Vector3(0, -9.807938f, 0);
			TailUpper.localPosition = new UnityEngine.Vector3(1.063942E-07f, -1.727345E-07f, 0.1145266f);

			
			// Bip01 Spine
			UnityEngine.Transform TailMiddle = TailUpper.GetChild(0);

			TailMiddle.localEulerAngles = new UnityEngine.Vector3(-1.562134f, 10.23311f, 2.279648f);
			TailMiddle.localPosition = new UnityEngine.Vector3(1.212851E-07f, -1.700113E-07f, 0.07744252f);
			

			// Bip01 Tail
			UnityEngine.Transform TailLower = TailMiddle.GetChild(0);

			TailLower.localEulerAngles = new UnityEngine.Vector3(-6.25647f, 4.486557f, 12.62598f);
			TailLower.localPosition = new UnityEngine.Vector3(5.043381E-07f, -9.876894E-07f, 0.1962302f);
			
			// Bip01 Tail1
			UnityEngine.Transform TailTip = TailLower.GetChild(0);

			TailTip.localEulerAngles = new UnityEngine.Vector3(-1.138367f, 35.02956f, 11.81633f);
			TailTip.localPosition = new UnityEngine.Vector3(9.147827E-08f, -4.460157E-07f, 0.0783015f);
						
			
			// Bip01 L Thigh
			UnityEngine.Transform BackLeftUpper = TailMiddle.GetChild(1);

			BackLeftUpper.localEulerAngles = new UnityEngine.Vector3(-64.72049f, -170.4585f, -109.0911f);
			BackLeftUpper.localPosition = new UnityEngine.Vector3(0.01691782f, 0.03059999f, 0.1622172f);
			
			// Bip01 L Calf
			UnityEngine.Transform BackLeftLower = BackLeftUpper.GetChild(0);

			BackLeftLower.localEulerAngles = new UnityEngine.Vector3(-29.43802f, 17.23302f, 9.099854f);
			BackLeftLower.localPosition = new UnityEngine.Vector3(2.774503E-07f, -4.836815E-07f, 0.07066701f);

			// Bip01 L Foot
			UnityEngine.Transform FootBackLeft = BackLeftLower.GetChild(0);

			FootBackLeft.localEulerAngles = new UnityEngine.Vector3(-33.87671f, 170.0988f, -172.6873f);
			FootBackLeft.localPosition = new UnityEngine.Vector3(1.466156E-07f, -3.33616E-06f, 0.1721085f);
			
			
			// Bip01 R Thigh
			UnityEngine.Transform BackRightUpper = TailMiddle.GetChild(2);
			
			// The right thigh mirrors the left: x and z change sign, y stays at -170.4585, and the
			// position's y flips from about 0.0306 to -0.0306.
			BackRightUpper.localEulerAngles = new UnityEngine.Vector3(64.72049f, -170.4585f, 109.0911f);
			BackRightUpper.localPosition = new UnityEngine.Vector3(0.01691781f, -0.0306f, 0.1622172f);
			
			// Bip01 R Calf
			UnityEngine.Transform BackRightLower = BackRightUpper.GetChild(0);

			BackRightLower.localEulerAngles = new UnityEngine.Vector3(21.30722f, 18.625f, -8.501892f);
			BackRightLower.localPosition = new UnityEngine.Vector3(-3.88138E-07f, 6.248935E-07f, 0.07066856f);
			
			// Bip01 R Foot
			UnityEngine.Transform FootBackRight = BackRightLower.GetChild(0);

			FootBackRight.localEulerAngles = new UnityEngine.Vector3(28.9395f, 170.8216f, 173.0643f);
			FootBackRight.localPosition = new UnityEngine.Vector3(-6.742577E-07f, 3.050465E-06f, 0.1721178f);
			
			
			// Bip01 L Clavicle
			UnityEngine.Transform ClavicleLeft = HipsBone.GetChild(1);

			ClavicleLeft.localEulerAngles = new UnityEngine.Vector3(-0.8226166f, 292.3557f, 1.363312f);
			ClavicleLeft.localPosition = new UnityEngine.Vector3(0.003695436f, 0.05220064f, -0.02007203f);
			
			// Bip01 L UpperArm
			UnityEngine.Transform FrontLeftUpper = ClavicleLeft.GetChild(0);

			FrontLeftUpper.localEulerAngles = new UnityEngine.Vector3(0.9385223f, -94.98438f, 0.3573761f);
			FrontLeftUpper.localPosition = new UnityEngine.Vector3(1.935952E-07f, -1.332968E-08f, 0.2780792f);
			
			
			// Bip01 R Clavicle
			UnityEngine.Transform ClavicleRight = HipsBone.GetChild(2);

			ClavicleRight.localEulerAngles = new UnityEngine.Vector3(0.6421204f, 285.0309f, -1.457031f);
			ClavicleRight.localPosition = new UnityEngine.Vector3(0.003695423f, -0.0522f, -0.02007203f);
			
			// Bip01 R UpperArm
			UnityEngine.Transform FrontRightUpper = ClavicleRight.GetChild(0);

			FrontRightUpper.localEulerAngles = new UnityEngine.Vector3(-0.9581909f, -98.40936f, -0.3007202f);
			// Only the clavicles and upper arms are set on this rig, so any bones below the upper
			// arms keep their previous local values.
			FrontRightUpper.localPosition = new UnityEngine.Vector3(2.204802E-07f, -3.933021E-07f, 0.2780786f);
		}
		else if (HipsBone.name == "WEREWOLF_")
		{
			// FootRight and Spine are fetched below as children 1 and 2 of FootLeft. Any change to
			// the hips, ThighLeft, CalfLeft or FootLeft values therefore also moves them.
			HipsBone.localEulerAngles = new UnityEngine.Vector3(290.7924f, 0.0002741819f, 89.99981f);
			HipsBone.localPosition = new UnityEngine.Vector3(0f, 1.006622f, -0.2097011f);
			
			// Chest
			UnityEngine.Transform Chest = HipsBone.GetChild(0);
			
			Chest.localEulerAngles = new UnityEngine.Vector3(270f, 90f, 0f);
			// Chest sits at zero local position, so it pivots exactly at the hips' origin.
			// ThighLeft below gets the same 270, 90, 0 rotation.
			Chest.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
			
			// ClavicleLeft
			UnityEngine.Transform ClavicleLeft = Chest.GetChild(0);
			
			ClavicleLeft.localEulerAngles = new UnityEngine.Vector3(344.672f, 182.7912f, 243.8968f);
			ClavicleLeft.localPosition = new UnityEngine.Vector3(9.93779E-08f, 1.900249E-07f, 0.09586795f);
			
			// UpperArmLeft
			UnityEngine.Transform UpperArmLeft = ClavicleLeft.GetChild(0);
			
			UpperArmLeft.localEulerAngles = new UnityEngine.Vector3(0, 0, 90.89758f);
			UpperArmLeft.localPosition = new UnityEngine.Vector3(-0.5094664f, 9.004147E-08f, -1.405966E-06f);

			// ClavicleRight
			UnityEngine.Transform ClavicleRight = Chest.GetChild(1);
			
			ClavicleRight.localEulerAngles = new UnityEngine.Vector3(22.38403f, 188.6416f, 249.3073f);
			ClavicleRight.localPosition = new UnityEngine.Vector3(-1.416953E-07f, -7.857943E-08f, -0.09586795f);

			// UpperArmRight
			UnityEngine.Transform UpperArmRight = ClavicleRight.GetChild(0);
			
			UpperArmRight.localEulerAngles = new UnityEngine.Vector3(0, 0, 82.89721f);
			UpperArmRight.localPosition = new UnityEngine.Vector3(-0.5094686f, -5.516049E-07f, 1.317034E-06f);
			
			// ThighLeft
			UnityEngine.Transform ThighLeft = HipsBone.GetChild(1);
			
			ThighLeft.localEulerAngles = new UnityEngine.Vector3(270f, 90f, 0f);
			ThighLeft.localPosition = new UnityEngine.Vector3(0.0002156983f, 8.294592E-14f, 0.1530536f);
			
			// CalfLeft
			UnityEngine.Transform CalfLeft = ThighLeft.GetChild(0);
			
			CalfLeft.localEulerAngles = new UnityEngine.Vector3(0, 0, 356.7408f);
			CalfLeft.localPosition = new UnityEngine.Vector3(-0.2709988f, -0.0002136978f, -5.924827E-10f);
			
			// FootLeft
			UnityEngine.Transform FootLeft = CalfLeft.GetChild(0);
			
			FootLeft.localEulerAngles = new UnityEngine.Vector3(2.507272E-05f, 9.994116E-05f, 324.0997f);
			FootLeft.localPosition = new UnityEngine.Vector3(-0.2688232f, -6.910214E-05f, 0f);

			// ToesLeft
			UnityEngine.Transform ToesLeft = FootLeft.GetChild(0);
			
			ToesLeft.localEulerAngles = new UnityEngine.Vector3(33.94924f, 303.7734f, 193.8716f);
			ToesLeft.localPosition = new UnityEngine.Vector3(0f, 8.497467E-05f, 0.06811325f);
			
			// ToesLeftEnd
			UnityEngine.Transform ToesLeftEnd = ToesLeft.GetChild(0);
			
			// Angles above 360 are accepted because only the resulting rotation is stored. Here
			// 438.636 on z acts as 78.636, and the 435.1457 for ToesRight acts as 75.1457.
			ToesLeftEnd.localEulerAngles = new UnityEngine.Vector3(327.6315f, 10.11373f, 438.636f);
			ToesLeftEnd.localPosition = new UnityEngine.Vector3(-0.2877541f, 2.472223E-06f, -8.008929E-07f);
			
			// ToesLeftEndEnd
			UnityEngine.Transform ToesLeftEndEnd = ToesLeftEnd.GetChild(0);
			
			ToesLeftEndEnd.localEulerAngles = new UnityEngine.Vector3(-19.46667f, 22.37155f, 38.99669f);
			ToesLeftEndEnd.localPosition = new UnityEngine.Vector3(-0.4166667f, -8.395889E-08f, -8.980249E-08f);


			// FootRight
			UnityEngine.Transform FootRight = FootLeft.GetChild(1);
			
			FootRight.localEulerAngles = new UnityEngine.Vector3(326.0509f, 56.22641f, 193.8719f);
			FootRight.localPosition = new UnityEngine.Vector3(-8.69751E-08f, 8.52356E-05f, -0.06811325f);

			// ToesRight
			UnityEngine.Transform ToesRight = FootRight.GetChild(0);
			
			ToesRight.localEulerAngles = new UnityEngine.Vector3(36.96429f, 348.4474f, 435.1457f);
			ToesRight.localPosition = new UnityEngine.Vector3(-0.2877587f, -7.035131E-07f, -2.625381E-06f);

			// ToesRightEnd
			UnityEngine.Transform ToesRightEnd = ToesRight.GetChild(0);
			
			ToesRightEnd.localEulerAngles = new UnityEngine.Vector3(14.94463f, -16.70313f, 40.67598f);
			ToesRightEnd.localPosition = new UnityEngine.Vector3(-0.4166686f, 6.280254E-08f, -1.47744E-06f);

			// Spine
			UnityEngine.Transform Spine = FootLeft.GetChild(2);
			
			Spine.localEulerAngles = new UnityEngine.Vector3(0f, 0f, 350.3283f);
			Spine.localPosition = new UnityEngine.Vector3(-8.006133E-06f, -1.536883E-05f, -5.86124E-06f);
			
			// Tail
			UnityEngine.Transform Tail = Spine.GetChild(0);
			
			// Tail gets zero rotation, so it follows Spine's orientation and only its position
			// offset applies. Tail02 then turns by 339.3342 on z, which is the same as -20.6658.
			Tail.localEulerAngles = new UnityEngine.Vector3(0f, 0f, 0f);
			Tail.localPosition = new UnityEngine.Vector3(-0.106953f, -8.526514E-05f, 0f);
			
			// Tail02
			UnityEngine.Transform Tail02 = Tail.GetChild(0);

			Tail02.localEulerAngles = new UnityEngine.Vector3(0f, 0f, 339.3342f);
			Tail02.localPosition = new UnityEngine.Vector3(2.905726E-07f, -1.193766E-07f, -2.169049E-06f);
			
			// Tail03
			UnityEngine.Transform Tail03 = Tail02.GetChild(0);

			Tail03.localEulerAngles = new UnityEngine.Vector3(0.0001416877f, -0.0001585431f, 82.89424f);
			Tail03.localPosition = new UnityEngine.Vector3(-0.106953f, 0f, 0f);
			
		}
		else if (HipsBone.name == "Bip01 PelvisBone01")
		{
			// Child layout of this rig: hips index 0 is ThighLeft, whose children 0, 1 and 2 are
			// CalfLeft, ThighRight and Bip01Pelvis. Hips index 1 is Spine, whose child Spine2
			// carries the head chain at 0 and the two front-limb chains at 1 and 2.
			HipsBone.localEulerAngles = new UnityEngine.Vector3(0, -90.00015f, -90f);
			HipsBone.localPosition = new UnityEngine.Vector3(0, 0.8f, 0.03869619f);
			
			// ThighLeft
			UnityEngine.Transform ThighLeft = HipsBone.GetChild(0);
			
			// ThighLeft gets zero rotation and an almost zero position, so it coincides with the
			// hips, and its children are in effect posed in the hips' frame.
			ThighLeft.localEulerAngles = new UnityEngine.Vector3(0, 0, 0);
			ThighLeft.localPosition = new UnityEngine.Vector3(0f, 3.72529E-09f, 2.388838E-07f);
			
			// CalfLeft
			UnityEngine.Transform CalfLeft = ThighLeft.GetChild(0);
			
			CalfLeft.localEulerAngles = new UnityEngine.Vector3(-15.38922f, -178.9568f, -78.71826f);
			CalfLeft.localPosition = new UnityEngine.Vector3(4.768372E-07f, 6.161122E-07f, 0.330094f);
			
			// ThighRight
			UnityEngine.Transform ThighRight = ThighLeft.GetChild(1);
			
			// ThighRight and CalfLeft are siblings under ThighLeft, so each is set on its own.
			// Their x and y angles are negated copies of each other, and their z positions are
			// 0.330094 and -0.330094.
			ThighRight.localEulerAngles = new UnityEngine.Vector3(15.3895f, 178.9568f, -80.48755f);
			ThighRight.localPosition = new UnityEngine.Vector3(5.364418E-07f, 6.244107E-07f, -0.330094f);
			
			// Spine
			UnityEngine.Transform Bip01Pelvis = ThighLeft.GetChild(2);

			Bip01Pelvis.localEulerAngles = new UnityEngine.Vector3(0f, 0f, 167.8413f);
			Bip01Pelvis.localPosition = new UnityEngine.Vector3(-0.01586199f, -0.5572475f, 4.547463E-13f);
			
			// Spine1
			UnityEngine.Transform Spine = HipsBone.GetChild(1);

			Spine.localEulerAngles = new UnityEngine.Vector3(-0.0002441406f, 7.629395e-05f, -2.806519f);
			Spine.localPosition = new UnityEngine.Vector3(-0.2998344f, -0.0003414191f, 6.556206E-07f);
			
			// Bip01 Spine2
			UnityEngine.Transform Spine2 = Spine.GetChild(0);

			Spine2.localEulerAngles = new UnityEngine.Vector3(0f, 0f, -29.32648f);
			Spine2.localPosition = new UnityEngine.Vector3(-0.5733879f, -1.070219E-08f, -6.283709E-14f);

			// Bip01 Head
			UnityEngine.Transform Head = Spine2.GetChild(0);

			Head.localEulerAngles = new UnityEngine.Vector3(1.065735f, 98.54761f, -7.052368f);
			Head.localPosition = new UnityEngine.Vector3(-0.732973f, -0.0005671517f, 0.4558736f);

			// Bip01 HeadNub
			UnityEngine.Transform HeadNub = Head.GetChild(0);

			HeadNub.localEulerAngles = new UnityEngine.Vector3(-8.85675f, 38.57803f, -102.2542f);
			HeadNub.localPosition = new UnityEngine.Vector3(-0.4040976f, 4.258978E-08f, -6.001537E-08f);

			// Bip01 Tongue
			UnityEngine.Transform Tongue = HeadNub.GetChild(0);

			Tongue.localEulerAngles = new UnityEngine.Vector3(-3.685486f, -20.17322f, -81.86304f);
			Tongue.localPosition = new UnityEngine.Vector3(-0.9983856f, -1.738536E-07f, 4.490482E-07f);
			
			// Bip01 L Clavicle
			UnityEngine.Transform FrontLeftUpper = Spine2.GetChild(1);

			FrontLeftUpper.localEulerAngles = new UnityEngine.Vector3(0.0002288818f, 0.0001525879f, -50.87662f);
			FrontLeftUpper.localPosition = new UnityEngine.Vector3(-0.6749401f, -0.2926304f, -4.028855E-07f);
			
			// Bip01 L ForeTwist
			UnityEngine.Transform FrontLeftLower = FrontLeftUpper.GetChild(0);

			FrontLeftLower.localEulerAngles = new UnityEngine.Vector3(0.0008087158f, -0.0006713867f, 46.71156f);
			FrontLeftLower.localPosition = new UnityEngine.Vector3(-0.4141126f, 0.2907124f, 8.284869E-07f);
			
			// Bip01 R Clavicle
			UnityEngine.Transform FrontRightUpper = Spine2.GetChild(2);

			FrontRightUpper.localEulerAngles = new UnityEngine.Vector3(-0.0003051758f, -95.04803f, -13.70535f);
			FrontRightUpper.localPosition = new UnityEngine.Vector3(-0.7329728f, -0.000566998f, -0.4558735f);
			
			// Bip01 R ForeTwist
			UnityEngine.Transform FrontRightLower = FrontRightUpper.GetChild(0);

			FrontRightLower.localEulerAngles = new UnityEngine.Vector3(8.856644f, -38.57803f, -68.50124f);
			FrontRightLower.localPosition = new UnityEngine.Vector3(-0.4040971f, -1.416386E-07f, 1.673814E-07f);

			// Bip01 R HandTwist
			UnityEngine.Transform BackRightLower = FrontRightLower.GetChild(0);

			// Although the variable is called BackRightLower, it is the first child of
			// FrontRightLower, so it ends the right front chain.
			BackRightLower.localEulerAngles = new UnityEngine.Vector3(3.685516f, 20.17323f, -92.53052f);
			BackRightLower.localPosition = new UnityEngine.Vector3(-0.9983859f, -3.032272E-07f, 8.51884E-08f);
		}
		else
		{
			// Unmatched names change no bone and throw nothing, so the skeleton keeps its previous
			// pose. The logged name is the exact string a branch would have to compare against.
			UnityEngine.Debug.LogError("PlayerAnimationPoseRoll: Apply: unknown character with hips bone '" + HipsBone.name + "'!");
		}
	}
}
