// 指导手指旁的提示文字：就是文本资源里取出的字符串（GetScript(..) as SignPostScript）
global using SignPostScript = System.String;
