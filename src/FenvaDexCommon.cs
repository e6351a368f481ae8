/*
 * Static helpers for a Unity game: in-place list shuffling, several kinds of random sampling from
 * lists, list comparison, substring extraction, ordering atlas sprites by the number at the start
 * of their names, weighted index picking and byte-size formatting. ListRandom is the shared
 * in-place shuffle that every sampler calls last when its shuffle flag is set, and that
 * RadomForProbability always calls. Sampling draws use UnityEngine.Random, so they follow its
 * seed, while the shuffle itself uses System.Random. ListRandom, RadomStuff and RadomRemove change
 * the list passed in, and the RadomRemoveBackNew variants work only on copies.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 一些比较实用的 公共方法类
/// </summary>
public class FenvaDexCommon
{

    /// <summary>
    /// 将一个List中的元素随机化位置【返回原List随机化后的List】
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="sources"></param>
    /// <returns></returns>
    public static List<T> ListRandom<T>(List<T> sources)
    {
        // This uses System.Random, so it is not affected by UnityEngine.Random.InitState. Next
        // excludes its upper bound, so index ranges from i to Count-1. The list is shuffled in
        // place and the same instance is returned.
        Random rd = new Random();
        T temp;
        int index = 0;
        for (int i = 0; i < sources.Count; ++i)
        {
            // Each slot i is swapped with a random slot from i onward (a Fisher–Yates shuffle), so
            // every ordering is equally likely: with three items, slot 0 picks from 0..2 and slot
            // 1 from 1..2.
            index = rd.Next(i, sources.Count);
            if (index != i)
            {
                temp = sources[i];
                sources[i] = sources[index];
                sources[index] = temp;
            }
        }
        return sources;
    }

    /// <summary>
    /// 判断两个List是否 顺序对应
    /// </summary>
    public static bool CompareZ(List<int> _sourse, List<int> _point)
    {
        // Only the first _sourse.Count elements of _point are read, so _point must be at least
        // that long. Any extra elements in _point are ignored, and an empty _sourse returns true.
        for (int i = 0; i < _sourse.Count; i++)
        {
            if (_sourse[i] != _point[i])
            {
                return false;
            }
        }
        UnityEngine.Debug.Log("正向一样！");
        return true;
    }

    /// <summary>
    /// 判断两个List是否 反序对应
    /// </summary>
    public static bool CompareF(List<int> _sourse, List<int> _point)
    {
        for (int i = _sourse.Count - 1; i >= 0; i--)
        {
            // Walks _sourse from the end against _point from the start: for _sourse [1,2,3] and
            // _point [3,2,1], i=2 checks 3 against _point[0]. The same length rule as CompareZ
            // applies.
            if (_sourse[i] != _point[_sourse.Count - 1 - i])
            {
                return false;
            }
        }
        UnityEngine.Debug.Log("反向一样！");
        return true;
    }


    /// <summary>
    /// 第一种组合的方法
    /// </summary>
    /// <returns>The stuff.</returns>
    /// <param name="_sourceList">Source list.</param>
    /// <param name="_stuffCount">Stuff count.</param>
    /// <param name="_is_upset">If set to <c>true</c> is upset.</param>
    public static List<T> RadomStuff<T>(List<T> _sourceList, int _stuffCount, bool _is_upset = true)
    {

        // Pads in place: while the list is shorter than _stuffCount, a random existing element is
        // appended, so [a,b] with a count of 4 may become [a,b,b,a]. A list that is already long
        // enough is left as is, and an empty list has nothing to copy from.
        while (_sourceList.Count < _stuffCount)
        {
            int _returnCount = UnityEngine.Random.Range(0, _sourceList.Count);
            T _tt = _sourceList[_returnCount];
            _sourceList.Add(_tt);
        }
        if (_is_upset)
        {
            return FenvaDexCommon.ListRandom(_sourceList);
        }
        else
        {
            return _sourceList;
        }
    }


    /// <summary>
    /// 第一种组合的方法
    /// </summary>
    /// <returns>The stuff.</returns>
    /// <param name="_sourceList">Source list.</param>
    /// <param name="_RemoveCount">Remove count.</param>
    /// <param name="_is_upset">If set to <c>true</c> is upset.</param>
    public static List<T> RadomRemove<T>(List<T> _sourceList, int _RemoveCount, bool _is_upset = true)
    {
        // The caller's list is copied, cleared and refilled with _RemoveCount draws, with
        // repetition, from the copy. The same list instance therefore comes back holding random
        // picks rather than a subset, and _RemoveCount may exceed the original length.
        List<T> _backList = new List<T>();
        for (int i = 0; i < _sourceList.Count; i++)
        {
            _backList.Add(_sourceList[i]);
        }
        _sourceList.Clear();
        while (_sourceList.Count < _RemoveCount)
        {
            int _returnCount = UnityEngine.Random.Range(0, _backList.Count);
            T _tt = _backList[_returnCount];
            _sourceList.Add(_tt);
        }
        if (_is_upset)
        {
            return FenvaDexCommon.ListRandom(_sourceList);
        }
        else
        {
            return _sourceList;
        }
    }


    /// <summary>
    /// 删减法得到对应数量的 新List
    /// </summary>
    /// <returns>The remove list.</returns>
    /// <param name="_sourceList">Source list.</param>
    /// <param name="_RemoveCount">Remove count.</param>
    /// <param name="_interfereList">要除去的 用于干扰出现的 类型列表.</param>
    /// <param name="_is_upset">If set to <c>true</c> is upset.</param>
    public static List<T> RadomRemoveBackNew<T>(List<T> _sourceList, int _RemoveCount, List<int> _interfereList, bool _is_chongfu = false, bool _is_upset = true)
    {
        // Works only on copies, so _sourceList itself is not changed.
        List<T> _backList = new List<T>();
        List<T> _backNew = new List<T>();
        HashSet<T> _hs = new HashSet<T>();
        for (int i = 0; i < _sourceList.Count; i++)
        {
            _backList.Add(_sourceList[i]);
        }
        if (_interfereList != null && _interfereList.Count != 0)
        {
            for (int i = 0; i < _interfereList.Count; i++)
            {
                // Each interference entry is an index into the list as already shrunk by earlier
                // removals, and Remove drops the first element equal to the value found there. For
                // [a,b,c,d] and indices [1,1], b is removed and then c.
                _backList.Remove(_backList[_interfereList[i]]);
            }
        }
        // With repetition, exactly _RemoveCount items are drawn. Without it, draws continue until
        // enough distinct values are collected, so values that occur more often in the list are
        // more likely to be chosen.
        if (_is_chongfu)
        {
            while (_backNew.Count < _RemoveCount)
            {
                int _returnCount = UnityEngine.Random.Range(0, _backList.Count);
                T _tt = _backList[_returnCount];
                _backNew.Add(_tt);
            }
        }
        else
        {
            // Without repetition, no more than the distinct values that remain can be drawn. The
            // enumeration order of the HashSet is not guaranteed.
            int _distinctCount = new HashSet<T>(_backList).Count;
            while (_hs.Count < _RemoveCount && _hs.Count < _distinctCount)
            {
                int _returnCount = UnityEngine.Random.Range(0, _backList.Count);
                T _tt = _backList[_returnCount];
                _hs.Add(_tt);
            }

            foreach (T temp in _hs)
            {
                _backNew.Add(temp);
            }
        }

        if (_is_upset)
        {
            return FenvaDexCommon.ListRandom(_backNew);
        }
        else
        {
            return _backNew;
        }
    }


    /// <summary>
    /// 回收法（不可重复） 得到对应的 种类数量但不包含干扰种类的得到对应数量的新列表
    /// </summary>
    /// <returns>The remove back new for GL.</returns>
    /// <param name="_sourceList">Source list.</param>
    /// <param name="_RemoveCount">Remove count.</param>
    /// <param name="_interfereList">List of interferes.</param>
    /// <param name="_GLList">List of GLs.</param>
    /// <param name="_is_chonfu">If set to <c>true</c> is chonfu.</param>
    /// <param name="_is_upset">If set to <c>true</c> is upset.</param>
    public static List<T> RadomRemoveBackNewForGL<T>(List<T> _sourceList, int _RemoveCount, List<int> _interfereList, List<int> _GLList, bool _is_chonfu = false, bool _is_upset = true)
    {
        // A weighted version of RadomRemoveBackNew: _GLList holds one integer weight per element
        // of _sourceList, in the same order.
        List<T> _backList = new List<T>();
        List<T> _backNew = new List<T>();
        List<T> _glList = new List<T>();
        List<int> _backGLlist = new List<int>();
        HashSet<T> _hs = new HashSet<T>();
        for (int i = 0; i < _sourceList.Count; i++)
        {
            _backList.Add(_sourceList[i]);
        }
        if (_GLList != null && _GLList.Count != 0)
        {
            for (int i = 0; i < _GLList.Count; i++)
            {
                _backGLlist.Add(_GLList[i]);
            }
        }

        if (_interfereList != null && _interfereList.Count != 0)
        {
            for (int i = 0; i < _interfereList.Count; i++)
            {
                // Each interference index is looked up in both the element copy and the weight
                // copy, and the value found there is removed from each.
                _backList.Remove(_backList[_interfereList[i]]);
                _backGLlist.Remove(_backGLlist[_interfereList[i]]);
            }
        }

        if (_backGLlist.Count != 0)
        {
            // Expands the elements by weight so that a uniform draw follows the weights: elements
            // [a,b] with weights [3,1] give [a,a,a,b], which picks a three times in four. This
            // needs at least as many weights as remaining elements, and a weight of zero or less
            // leaves the element out.
            for (int i = 0; i < _backList.Count; i++)
            {
                for (int j = 0; j < _backGLlist[i]; j++)
                {
                    _glList.Add(_backList[i]);
                }
            }
        }
        // Returns null rather than an empty list when no weights were given or every remaining
        // weight is zero, so callers must check for null.
        if (_glList.Count > 0)
        {
            if (_is_chonfu)
            {
                while (_backNew.Count < _RemoveCount)
                {
                    int _returnCount = UnityEngine.Random.Range(0, _glList.Count);
                    T _tt = _glList[_returnCount];
                    _backNew.Add(_tt);
                }
            }
            else
            {
                int _distinctCount = new HashSet<T>(_glList).Count;
                // Without repetition, the result holds at most as many items as there are distinct
                // weighted elements.
                while (_hs.Count < _RemoveCount && _hs.Count < _distinctCount)
                {
                    int _returnCount = UnityEngine.Random.Range(0, _glList.Count);
                    T _tt = _glList[_returnCount];
                    _hs.Add(_tt);
                }

                foreach (T temp in _hs)
                {
                    _backNew.Add(temp);
                }
            }
        }
        else
        {
            return null;
        }

        if (_is_upset)
        {
            return FenvaDexCommon.ListRandom(_backNew);
        }
        else
        {
            return _backNew;
        }
    }


    /// <summary>
    /// 在一个List中得到N个不重复的元素 可以返回剩余的 可重复集合
    /// </summary>
    /// <returns>The fingerCount in one list.</returns>
    /// <param name="_sourcesList">Sources list.</param>
    /// <param name="_fingerCount">Finger count.</param>
    /// <param name="_is_CF"> 是否返回补全重复的集合</param>
    public static List<T> GetFingerCountInOneList<T>(List<T> _sourcesList, int _fingerCount, bool _is_CF = false, bool _issetup = true)
    {
        List<T> _backList = new List<T>();
        List<T> _returnList = new List<T>();
        for (int i = 0; i < _sourcesList.Count; i++)
        {
            _backList.Add(_sourcesList[i]);
        }
        // Draws without replacement by removing each pick from the copy, so _fingerCount must not
        // exceed the list length.
        while (_returnList.Count < _fingerCount)
        {
            int _returnCount = UnityEngine.Random.Range(0, _backList.Count);
            T _tt = _backList[_returnCount];
            _returnList.Add(_tt);
            _backList.Remove(_tt);
        }
        if (_is_CF)
        {
            // With _is_CF, the distinct picks are discarded. The result is instead _fingerCount
            // draws, with repetition, from the elements that were not picked, so the leftovers
            // must be non-empty when _fingerCount is above zero.
            return RadomRemove(_backList, _fingerCount, _issetup);
        }
        else
        {
            return _returnList;
        }
    }


    /// <summary>
    /// 找出夹在字符串s1和s2之间的字符串
    /// </summary>
    /// <param name="s">要匹配的总的字符串</param>
    /// <param name="s1">左边字符串</param>
    /// <param name="s2">右边字符串</param>
    /// <returns>夹在中间的字符串</returns>
    public static string Search_string(string s, string s1, string s2)
    {
        // Takes the text after the first s1, up to the next s2. For s = "a[xy]b", s1 = "[" and s2
        // = "]", n1 is 2, n2 is 4 and the result is "xy". If no s2 follows, n2 is -1 and Substring
        // throws.
        int n1 = s.IndexOf(s1, 0) + s1.Length;//开始位置
        int n2 = s.IndexOf(s2, n1);           //结束位置
        return s.Substring(n1, n2 - n1);//字符串截取并返回
    }


    /// <summary>
    /// 小猪的头像序列是无序的 处理
    /// </summary>
    /// <param name="_sps">Sps.</param>
    /// <param name="_altas">Altas.</param>
    public static void DealWithSpriteAltasOrder(ref UnityEngine.Sprite[] _sps, UnityEngine.U2D.SpriteAtlas _altas, bool isNew = false)
    {
        //小猪小图标
        if (isNew == true)
        {
            // Sprite names must start with an integer followed by '_', or int.Parse throws. This
            // layout indexes the array by that number: names 3_a and 1_b give an array of length 4
            // with b at 1, a at 3 and null at 0 and 2.
            int newCount = -1;
            UnityEngine.Sprite[] _oldSp = null;
            _oldSp = new UnityEngine.Sprite[_altas.spriteCount];
            _altas.GetSprites(_oldSp);
            for (int i = 0; i < _oldSp.Length; i++)
            {
                if (int.Parse(_oldSp[i].name.Split('_')[0]) > newCount)
                {
                    newCount = int.Parse(_oldSp[i].name.Split('_')[0]);
                }
            }
            // If the largest number is above 1000 or not above 0, an error is logged and the
            // method returns, leaving _sps as it was passed in.
            if (newCount > 1000 || newCount <= 0)
            {
                UnityEngine.Debug.LogError("小头像加载出错");
                return;
            }
            _sps = null;
            _sps = new UnityEngine.Sprite[newCount + 1];
            for (int i = 0; i < _oldSp.Length; i++)
            {
                // Sprites sharing a number overwrite each other, and the last one in atlas order
                // stays.
                _sps[int.Parse(_oldSp[i].name.Split('_')[0])] = _oldSp[i];
            }
        }
        else
        {
            _sps = null;
            if (_sps == null)
            {
                _sps = new UnityEngine.Sprite[_altas.spriteCount];
            }
            _altas.GetSprites(_sps);


            // This layout keeps every sprite packed without gaps. It orders them ascending by
            // number with an exchange sort that swaps whenever a later slot holds a smaller
            // number.
            for (int i = 0; i < _sps.Length; i++)
            {
                for (int j = i; j < _sps.Length; j++)
                {
                    if (int.Parse(_sps[i].name.Split('_')[0]) > int.Parse(_sps[j].name.Split('_')[0]))
                    {
                        UnityEngine.Sprite a = _sps[i];
                        _sps[i] = _sps[j];
                        _sps[j] = a;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A static buffer shared by every call to RadomForProbability and cleared at the start of each
    /// call.
    /// </summary>
    static List<int> _findList;
    public static int RadomForProbability(List<float> _probabilityList)
    {
        _findList = _findList ?? new List<int>();
        _findList.Clear();
        for (int i = 0; i < _probabilityList.Count; i++)
        {
            // Adds index i about p*100 times: [0.7, 0.3] gives about 70 zeros and 30 ones, so
            // picking one of the first 100 slots after the shuffle returns 0 with a chance near
            // 0.7. The probabilities are expected to sum to 1, because fewer than 100 entries
            // leaves the pick without a slot to read.
            for (int j = 0; j < _probabilityList[i] * 100; j++)
            {
                _findList.Add(i);
            }
        }
        ListRandom(_findList);
        int _index = UnityEngine.Random.Range(0, 100);
        return _findList[_index];
    }


    public static string GetFileSize(long size)
    {
        // Each unit is 1024 times the one before, and results keep two decimals: 1536 gives 1.50K,
        // 500 gives 500B, and anything from 1024^4 up is shown in T. "f2" formats with the current
        // culture, so the decimal separator can vary.
        var kb = 1024.0;
        //Byte
        if (size < kb)
        {
            return $"{size}B";
        }
        if (size < Math.Pow(kb, 2))
        {
            return (size / kb).ToString("f2") + "K";
        }

        if (size < Math.Pow(kb, 3))
        {
            return (size / Math.Pow(kb, 2)).ToString("f2") + "M";
        }

        if (size < Math.Pow(kb, 4))
        {
            return (size / Math.Pow(kb, 3)).ToString("f2") + "G";
        }
        return (size / Math.Pow(kb, 4)).ToString("f2") + "T";
    }

}
