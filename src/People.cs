/// <summary>
/// Static roster built once when the class is first used. Several names repeat with different
/// indices, e.g. Diana at 9, 19, 47 and 62, so look characters up by index rather than name.
/// </summary>
public static class People {
    /// <summary>
    /// Each Person's index equals its array position, 0 to 64, so list[i].index == i. Keep that in
    /// step when inserting or removing entries. Gender is "m" or "f".
    /// </summary>
    public static Person[] list = {
        new Person(0,"m","Bob"),
        new Person(1,"f","Jenny"),
        new Person(2,"m","Tim"),
        new Person(3,"f","Lisa"),
        new Person(4,"m","Sam"),
        new Person(5,"f","Tina"),
        new Person(6,"m","Alex"),
        new Person(7,"f","Susy"),
        new Person(8,"m","Richard"),
        new Person(9,"f","Diana"),
        new Person(10,"m","Bill"),
        new Person(11,"f","Elsa"),
        new Person(12,"m","Peter"),
        new Person(13,"f","Amy"),
        new Person(14,"m","Horace"),
        new Person(15,"f","Barbara"),
        new Person(16,"m","Jim"),
        new Person(17,"f","Cathy"),
        new Person(18,"m","Tony"),
        new Person(19,"f","Diana"),
        new Person(20,"m","Edison"),
        new Person(21,"f","Edith"),
        new Person(22,"m","Victor"),
        new Person(23,"f","Fay"),
        new Person(24,"m","Andy"),
        new Person(25,"f","Gina"),
        new Person(26,"m","John"),
        new Person(27,"f","Fergie"),
        new Person(28,"f","Ellie"),
        new Person(29,"m","Lee"),
        new Person(30,"m","Mack"),
        new Person(31,"f","Karen"),
        new Person(32,"m","Jimmy"),
        new Person(33,"f","Cassie"),
        new Person(34,"m","Joe"),
        new Person(35,"f","Monica"),
        new Person(36,"f","Hitomi"),
        new Person(37,"m","Ali"),
        new Person(38,"f","Layla"),
        new Person(39,"m","Marcus"),
        new Person(40,"f","Samantha"),
        new Person(41,"f","Amy"),
        new Person(42,"m","Horace"),
        new Person(43,"f","Barbara"),
        new Person(44,"m","Jim"),
        new Person(45,"f","Cathy"),
        new Person(46,"m","Tony"),
        new Person(47,"f","Diana"),
        new Person(48,"m","Edison"),
        new Person(49,"f","Edith"),
        new Person(50,"m","Victor"),
        new Person(51,"f","Fay"),
        new Person(52,"m","Andy"),
        new Person(53,"f","Gina"),
        new Person(54,"m","John"),
        new Person(55,"m","Fergie"),
        new Person(56,"m","Ziggie"),
        new Person(57,"f","Debra"),
        new Person(58,"m","Hennesy"),
        new Person(59,"m","Alex"),
        new Person(60,"f","Susy"),
        new Person(61,"m","Richard"),
        new Person(62,"f","Diana"),
        new Person(63,"m","Bill"),
        new Person(64,"f","Elsa"),
    };
}
/// <summary>
/// Plain holder with public, writable fields. It does no checking, so the constructor accepts any
/// index, gender string or null name.
/// </summary>
public class Person {
    public int index;
    public string gender;
    public string name;
    public Person (int ind, string gen, string nam) {
        index = ind;
        gender = gen;
        name = nam;
    }
}
