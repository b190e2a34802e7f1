// 动画层：技能动作在第 8 层，高于移动、射击、换弹（1-5），低于死亡（10）
public enum AnimationLayer
{
	Skill = 8
}
