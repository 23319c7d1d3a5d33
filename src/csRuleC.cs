/*
 * Implements chess rules on an 8 x 8 board for the csBoard passed in: move generation per piece
 * type, attack tests, check, checkmate, material counts and scoring. Pieces are looked up by slot
 * through go, with slots 0-15 for the side whose flag is false and 16-31 for the side whose flag
 * is true. The grid read by get holds a slot number, or a negative value for an empty square.
 * Trial moves follow a fixed order: go.push() then push(), apply with _updateMove, test
 * isKingAttacked, then pop() then go.pop(), so both the piece records and the grid return to their
 * prior state. Piece type is read by masking nType with 1792 (0x700), which drops the UT_WHITE
 * bit.
 */
using UnityEngine;
using System.Collections;

public class csRuleC : csRuleBase
{
/// <summary>
/// Type codes sit in bits 8-10 of nType, and UT_WHITE is a separate bit on top, so findMove treats
/// any nType below UT_WHITE as the slot 0-15 side.
/// </summary>
public const int UT_KING = 0x100;
public const int UT_QUEEN = 0x200;
public const int UT_ROOK = 0x300;
public const int UT_BISHOP = 0x400;
public const int UT_KNIGHT = 0x500;
public const int UT_PAWN = 0x600;
public const int UT_WHITE = 0x800;

/// <summary>
/// One entry per piece slot of a side, returned by getPrePosition for indexes 0-15.
/// </summary>
int[] d_pos = {
    0x601,0x611,0x621,0x631,0x641,0x651,0x661,0x671,
    0x420,0x450,0x510,0x560,0x300,0x370,0x230,0x140,
};

    //       end, King, Queen, Rook, Bishop, Knight, Pawn
    int[] _value = { 0,500,  9,    5,    3 ,     3,    1 };

public csRuleC(csBoard go)
{
// Both limits are inclusive, so indexes run 0-7 and the grid holds 8 x 8 = 64 cells.
MAXROW = 7;
MAXCOL = 7;
board = new int[(MAXCOL + 1) * (MAXROW + 1)];
this.go = go;
}

public override void reset()
{
// The base reset runs first, then the turn counter is zeroed; nLastMovedTurn and the en passant
// test compare against it.
base.reset();
nTurn = 0;
}

public override string getSideString(bool bWHITECHO) { return bWHITECHO ? "white_" : "black_"; }
public override int getPrePosition(int index) { return d_pos[index]; }

/// <summary>
/// Sums _value over the uncaptured pieces in slots 0-14 of a side; slot 15, which isCheckmated
/// reads as the king, is left out. The false-flag side starts at 0.5, so equal material never ties.
/// That side with a queen and two pawns scores 0.5 + 9 + 1 + 1 = 11.5, while the other side with
/// the same pieces scores 11.
/// </summary>
public override float getNormalScore(bool bWhiteCho)
{
int start = bWhiteCho ? 16 : 0;
float f = bWhiteCho ? 0 : .5f;   // Seniority is a factor because getScore() is used by sorter
for (int n=0; n<15; n++)
{
piece p = go.get(n + start);
if (!p.bCaptured)
    f += _value[(p.nType >> 8) & 7];
}
return f;
}

/// <summary>
/// Counts uncaptured queens, rooks, bishops, knights and pawns in slots 0-14, and puts their counts
/// under a letter header that is lower case for the true flag. One queen, two each of rooks,
/// bishops and knights and eight pawns give the second line "1 2 2 2 8", because each " 0" format
/// adds a leading space. Kings are not counted.
/// </summary>
public override string getPiecesString(bool bWhiteCho)
{
    int Q = 0, R = 0,B = 0, N = 0, P = 0;
    int start = bWhiteCho ? 16 : 0;
    for (int n=0; n<15; n++)
    {
    piece p = go.get(n + start);
    if (!p.bCaptured)
        {
        switch (p.nType & 1792)
            {
            case UT_QUEEN : Q++; break;
            case UT_ROOK : R++; break;
            case UT_KNIGHT : N++; break;
            case UT_BISHOP : B++; break;
            case UT_PAWN : P++; break;
            }
        }     
    }
    return string.Format("{0:S}\n{1:0}{2: 0}{3: 0}{4: 0}{5: 0}"
          , bWhiteCho ? "qrbnp" : "QRBNP", Q, R, B, N, P);
}

/// <summary>
/// Counts pieces as getPiecesString does. It returns true for any queen, rook or pawn, for a knight
/// with a bishop, or for two knights or two bishops; a bare king, or a king with one minor piece,
/// gives false.
/// </summary>
public override bool hasSuffientMaterial(bool bWhiteCho)
{
int Q = 0, R = 0,B = 0, N = 0, P = 0;
int start = bWhiteCho ? 16 : 0;
for (int n=0; n<15; n++)
    {
    piece p = go.get(n + start);
    if (!p.bCaptured)
        {
        switch (p.nType & 1792)
            {
            case UT_QUEEN : Q++; break;
            case UT_ROOK : R++; break;
            case UT_KNIGHT : N++; break;
            case UT_BISHOP : B++; break;
            case UT_PAWN : P++; break;
            }
        }     
    }

if (Q > 0 || R > 0 || P > 0) return true;
if (N > 0 && B > 0) return true;      
if (N >= 2) return true;
if (B >= 2) return true;

return false;
}

// need to find out if the move is a checkmate
public override bool isCheckmated(bool bWhiteCho)
{
    int nIdx = bWhiteCho ? 16 : 0;      

    piece king = go.get(15 + nIdx);
    // This test must come before isKingAttacked, which reports a captured king as not attacked.
    if (king.bCaptured)       // capture is rather a checkmate..
        return true;

    // Only a king that is under attack can be mated here.
    if (!isKingAttacked(bWhiteCho))
        return false;      
   
    // how about king can be escaped by another's move
    for (int i=0; i<16; i++)
    {
        // Every move of every uncaptured piece of the side, king included, is tried. The first
        // move after which the king is no longer attacked proves there is no mate.
        piece p = go.get(i + nIdx);
        if (p.bCaptured)
            continue;

        ArrayList moves = findMove(i + nIdx);
        foreach (Vector2 g in moves)
        {
            // Snapshots are taken in this order and undone in reverse on both exits. Leaving
            // without both pops would keep the trial move on the board.
            go.push();
            push();
            
            // _updateMove returns false and changes nothing for a move onto the side's own piece,
            // so such an entry is skipped.
            if (_updateMove(i + nIdx, (int)g.x, (int)g.y))    // move
            if (!isKingAttacked(bWhiteCho))    // can I escape checkmate ?
                {
                pop();      // restore this
                go.pop();
                return false;
                }
           
            pop();
            go.pop();
        }
    }

    return true;
}

/// <summary>
/// Plays the move on a snapshot and reports whether the mover's side (id 16 and up is the true
/// flag) is then attacked. Both snapshots are always popped, and the result of _updateMove is not
/// checked.
/// </summary>
public override bool isSuicideMove(int id, int row, int col)
{
    bool bWhiteCho = id >= 16;
    bool bSui = false;

    int idKing = (id >= 16) ? 15 : 31;

    go.push();
    push();

    _updateMove(id, row, col);    // move
    if (!go.pcs[idKing].bCaptured && isKingAttacked(bWhiteCho))
        bSui = true;

    pop();
    go.pop();

    return bSui;
}

/// <summary>
/// Applies a move to the piece records and the grid without testing legality, and returns false,
/// changing nothing, when the target holds a piece of the mover's side. Only the mover and any
/// taken piece change. The mover's nLastMovedTurn becomes nTurn and its nMoveCount goes up by one;
/// findMove and isThereEnpassant read these later.
/// </summary>
bool _updateMove(int id, int x1, int y1)
{
    int nDead = get(x1, y1);
    // A pawn moving to another column onto an empty square is treated as en passant, and the
    // victim is whatever stands on the target column in the pawn's current row. A pawn at (4,4)
    // moving to (5,5) takes the piece on (5,4). If that square is empty too, nothing is taken.
    if (nDead < 0)
    {
        // en passant
        piece p = go.get(id);
        if ((p.nType & 1792) == UT_PAWN && x1 != p.x)
            nDead = get(x1, p.y);
    }

    if (nDead >= 0)
    {
        if (go.pcs[id].bSide == go.pcs[nDead].bSide)
            return false;

        // Cleared here, as an en passant capture leaves the taken pawn's square behind.
        set(go.pcs[nDead].x, go.pcs[nDead].y, -1);
        go.pcs[nDead].bCaptured = true;
        go.pcs[nDead].x = -1;
        go.pcs[nDead].y = -1;
    }

    set(go.pcs[id].x, go.pcs[id].y, -1);
    go.pcs[id].x = x1;
    go.pcs[id].y = y1;
    go.pcs[id].nLastMovedTurn = nTurn;
    go.pcs[id].nMoveCount ++;
    set(x1, y1, id);

    return true;
}

public override bool isNoArm(bool bWhiteCho)
{
    // there are some capture move, but not compulsory
    return false;
}

/// <summary>
/// Slots below 16 belong to the side whose bHan is true. The square counts as enemy only when it is
/// occupied and its occupant's side differs from bHan.
/// </summary>
bool isThereEnemy(bool bHan, int row, int col)
{
    int n = get(row, col);
    bool bEnemyHan = n < 16;
    return (n >= 0 && bHan != bEnemyHan);
}

/// <summary>
/// True only for an opposing pawn that moved on the turn just before nTurn and has moved exactly
/// once. With nTurn 10, a pawn whose first move came on turn 9 qualifies; one that moved on turn 8
/// does not.
/// </summary>
bool isThereEnpassant(bool bHan, int row, int col)
{
    int n = get(row, col);
    if (n < 0 || ((n < 16) == bHan))
        return false;

    piece pawn = go.get(n);
    return ((pawn.nType & 1792) == UT_PAWN) &&
        pawn.nLastMovedTurn == nTurn - 1 &&
        pawn.nMoveCount == 1;
}

/// <summary>
/// Uses the same trial loop as isCheckmated, but returns true at the first move that leaves the
/// king unattacked, whether or not it is attacked now. False means the side has no legal move.
/// </summary>
public override bool isThereAvailableMove(bool bWhiteCho)
{
int nIdx = bWhiteCho ? 16 : 0;
for (int i=0; i<16; i++)
    {
    piece p = go.get(i + nIdx);
    if (p.bCaptured)
        continue;

    ArrayList moves = findMove(i + nIdx);
    foreach (Vector2 g in moves)
        {
        go.push();
        push();
        if (_updateMove(i + nIdx, (int)g.x, (int)g.y))    // move
            if (!isKingAttacked(bWhiteCho))    // can I escape checkmate ?
                {
                pop();      // restore this
                go.pop();
                return true;
                }
        
        pop();
        go.pop();
        }
    }

return false;
}

/// <summary>
/// Looks only at findMove targets holding an uncaptured piece of the other side, and does not test
/// king safety. En passant captures land on an empty square, so they are not counted.
/// </summary>
public override bool isThereCaptureMove(bool bWhiteCho)
{
    int nIdx = bWhiteCho ? 16 : 0;
    for (int i=0; i<16; i++)
    {
    piece p = go.get(i + nIdx);
    if (p.bCaptured)
        continue;

    ArrayList moves = findMove(i + nIdx);
    foreach (Vector2 g in moves)
    {
        int n = get((int) g.x, (int) g.y);
        if (n >= 0)
            {
            piece dead = go.get(n);
            if (!dead.bCaptured && dead.bSide != bWhiteCho)
                return true;
            }
    }
    }
    return false;
}

// find out if the king is in trouble
public override bool isKingAttacked(bool bWhiteCho)
{
    // A captured king reports not attacked, which is why isCheckmated tests for capture first.
    int k = bWhiteCho ? 31 : 15;
    piece king = go.get(k);
    if (king.bCaptured)
        return false;

    return !isSafePosition(bWhiteCho, king.x, king.y);
}

/// <summary>
/// Returns false when any uncaptured piece of the other side attacks (x, y); off-board squares
/// count as safe. Attackers come from slots 0-15 when bMySide is true and from 16-31 otherwise. A
/// piece standing on (x, y) itself is skipped, so a square held by an enemy is judged only by the
/// other attackers.
/// </summary>
public override bool isSafePosition(bool bMySide, int x, int y)
{
int my = bMySide ? 16 : 0;
int ko = 16 - my;
// nDir is the attacking pawns' forward step. Attackers from slots 0-15 move toward lower y, so one
// at (3,5) attacks (2,4) and (4,4).
int nDir = bMySide ? -1 : 1;

if (x < 0 || x > MAXROW || y < 0 || y > MAXCOL)
    return true;
        
for (int i=0; i<16; i++)
    {
    piece p = go.get(i + ko);
    if (p.bCaptured)
        continue;

    int ix = p.x;
    int iy = p.y;
    int nDx = Mathf.Abs(ix - x);
    int nDy = Mathf.Abs(iy - y);

    if (nDx == 0 && nDy == 0)
        continue;

    int nType = (p.nType & 1792);
    switch (nType)
        {
        case UT_KING : 
            if (nDx <= 1 && nDy <= 1) 
                return false;
            break;

        case UT_QUEEN : 
        case UT_ROOK : 
        case UT_BISHOP :
            // Bishops attack only along diagonals and rooks only along rows and columns; a queen
            // passes both tests.
            if (nType == UT_BISHOP && (nDx == 0 || nDy == 0))
                break;

            if (nType == UT_ROOK && (nDx == nDy))
                break;
            
            if (nDx == 0 || nDy == 0 || (nDx == nDy))
                {
                // Only the squares strictly between attacker and target are checked. A rook at
                // (0,0) with target (0,5) gives max 5 and step (0,1), so the loop checks (0,1)
                // through (0,4). The division is exact because the line is straight or diagonal.
                int max = Mathf.Max(nDx, nDy);
                int _dx = (x - ix) / max;
                int _dy = (y - iy) / max;
                bool bBlocked = false;
                for (int n = 0; n < max - 1; n++)
                    {
                    ix += _dx;
                    iy += _dy;
                    if (get(ix, iy) >= 0)
                        {
                        bBlocked = true;
                        break;
                        }
                    }
                 
                if (!bBlocked)
                    return false;                           
                }
 
                break;

        case UT_KNIGHT :
            if ((nDx == 1 && nDy == 2) || (nDx == 2 && nDy == 1))
                 return false;

            break;

        case UT_PAWN :
            if ((y-iy == nDir) && nDx == 1)
                return false;   
            break;
        }
    }
    return true;
}

bool isEmptyAndSafe(bool bWhiteCho, int row, int col)
{
    return (isEmpty(row, col) && isSafePosition(bWhiteCho, row, col));
}


/// <summary>
/// Searches the list from findMove, which does not check king safety; isSuicideMove is the call
/// that does. Float coordinates compare exactly with these small integers.
/// </summary>
public override bool isValidMove(int id, int row, int col)
{
    ArrayList r = findMove(id);
    foreach (Vector2 v in r)
    {
    if (v.x == row && v.y == col)
        return true;
    }

    return false;
}

public override ArrayList findMove(int id)
{
    piece p = go.get(id);

    ArrayList moves = new ArrayList();                
    // A negative nLastMovedTurn marks a piece that has not moved yet, which enables double pawn
    // steps and castling.
    findMove(p.nType, p.x, p.y, p.nLastMovedTurn < 0, moves);
    return moves;
}

void addMove(ArrayList moves, int row, int col)
{
moves.Add(new Vector2(row, col));
}

/// <summary>
/// Adds the square when it is empty or holds an enemy, and returns true only when it was empty.
/// Sliding loops therefore continue over empty squares, stop just after a capture, and stop before
/// an own piece.
/// </summary>
bool addCaptureMove(ArrayList moves, int row, int col, bool bHan)
{
    int n = get(row, col);
    bool bEnemyHan = n < 16;
    if (n < 0 || bHan != bEnemyHan)
        {
        moves.Add(new Vector2(row, col));
        return n < 0;
        }
    
    return false;
}

bool isEmpty(int row, int col)
{
return get(row, col) < 0;
}

void findMove(int nType, int sx, int sy, bool bFirstMove, ArrayList moves)
{
// Pieces without the UT_WHITE bit are the bDown side, held in slots 0-15. A queen combines bishop
// lines with rook lines.
bool bDown = nType < UT_WHITE;
switch (nType & 1792)
    {
    case UT_KING : findKingMove(bDown, sx, sy, bFirstMove, moves); break;
    case UT_QUEEN : findBishopMove(bDown, sx, sy, moves); findCastleMove(bDown, sx, sy, moves); break;
    case UT_ROOK : findCastleMove(bDown, sx, sy, moves); break;
    case UT_BISHOP : findBishopMove(bDown, sx, sy, moves); break;
    case UT_KNIGHT : findKnightMove(bDown, sx, sy, moves); break;
    case UT_PAWN : findPawnMove(bDown, sx, sy, bFirstMove, moves); break;
    }
}

void findKingMove(bool bDown, int row, int col, bool bFirstMove, ArrayList moves)
{
if (col > 0)
    {
    addCaptureMove(moves, row, col - 1, bDown);
    if (row > 0)
        addCaptureMove(moves, row - 1, col - 1, bDown);
    if (row < MAXROW)
        addCaptureMove(moves, row + 1, col - 1, bDown);
    }

if (col < MAXCOL)
    {
    addCaptureMove(moves, row, col + 1, bDown);
    if (row > 0)
        addCaptureMove(moves, row - 1, col + 1, bDown);
    if (row < MAXROW)
        addCaptureMove(moves, row + 1, col + 1, bDown);
    }

if (row > 0)
    addCaptureMove(moves, row - 1, col, bDown);
if (row < MAXROW)
    addCaptureMove(moves, row + 1, col, bDown);

// Castling needs an unmoved king that is not attacked. Kingside, the side's unmoved rook in slot
// 13 must stand three squares away along the first coordinate, and both squares between must be
// empty and unattacked. Queenside uses slot 12, four squares away, and the third square only has
// to be empty. A king at (4,0) therefore gets (6,0) and (2,0). Only the king's destination is
// added here.
if (bFirstMove && isSafePosition(!bDown, row, col))
    {
    // castling
    int nRook = bDown ? 0 : 16;     
    if (go.get(nRook + 13).nMoveCount == 0 &&
        get(row + 3, col) == (nRook + 13) &&
        isEmptyAndSafe(!bDown, row + 1, col) && 
        isEmptyAndSafe(!bDown, row + 2, col) 
        )
        {
        addMove(moves, row+2, col);
        }

    if (go.get(nRook + 12).nMoveCount == 0 &&
        get(row - 4, col) == (nRook + 12) &&
        isEmptyAndSafe(!bDown, row - 1, col) && 
        isEmptyAndSafe(!bDown, row - 2, col)  &&
        isEmpty(row - 3, col)
        )     
        {
        addMove(moves, row - 2, col);
        }

    }
}

void findKnightMove(bool bDown, int row, int col, ArrayList moves)
{
// Like the other pieces, a knight may not land on a square held by its own side.
if (col > 1)
    {
    if (row > 0)
        addCaptureMove(moves, row - 1, col - 2, bDown);
    if (row < MAXROW)
        addCaptureMove(moves, row + 1, col - 2, bDown);
    }
// col < MAXCOL - 1 keeps col + 2 at 7 or below, just as col > 1 keeps col - 2 at 0 or above; the
// row guards do the same for two-row jumps.
if (col < MAXCOL - 1)
    {
    if (row > 0)
        addCaptureMove(moves, row - 1, col + 2, bDown);
    if (row < MAXROW)
        addCaptureMove(moves, row + 1, col + 2, bDown);
    }
if (row < MAXROW - 1)
    {
    if (col > 0)
        addCaptureMove(moves, row + 2, col - 1, bDown);
    if (col < MAXCOL)
        addCaptureMove(moves, row + 2, col + 1, bDown);
    }
if (row > 1)
    {
    if (col > 0)
        addCaptureMove(moves, row - 2, col - 1, bDown);
    if (col < MAXCOL)
        addCaptureMove(moves, row - 2, col + 1, bDown);
    }
}

/// <summary>
/// Casts four rays along the row and the column. Each ray stops at its first occupied square, which
/// is kept only when it holds an enemy.
/// </summary>
void findCastleMove(bool bDown, int row, int col, ArrayList moves)
{
int n;
for (n = col-1; n >= 0; n--)
    {
    if (!addCaptureMove(moves, row, n, bDown))
        break;
    }
for (n = col+1; n <= MAXCOL; n++)
    {
    if (!addCaptureMove(moves, row, n, bDown))
        break;
    }
for (n = row+1; n <= MAXROW; n++)
    {
    if (!addCaptureMove(moves, n, col, bDown))
        break;
    }
for (n = row-1; n >= 0; n--)
    {
    if (!addCaptureMove(moves, n, col, bDown))
        break;
    }
}

void findBishopMove(bool bDown, int row, int col, ArrayList moves)
{
int n, row2;
// up left
n = col - 1;
row2 = row - 1;
// Bounds are tested before addCaptureMove, so it is never called with an off-board square.
while (n >= 0 && row2 >= 0 && addCaptureMove(moves, row2, n, bDown))
    {
    n--;
    row2--;
    }
// down left
n = col - 1;
row2 = row + 1;
while (n >= 0 && row2 <= MAXROW && addCaptureMove(moves, row2, n, bDown))
    {
    n--;
    row2++;
    }
// up right
n = col + 1;
row2 = row - 1;
while (n <= MAXCOL && row2 >= 0 && addCaptureMove(moves, row2, n, bDown))
    {
    n++;
    row2--;
    }
// down right
n = col + 1;
row2 = row + 1;
while (n <= MAXCOL && row2 <= MAXROW && addCaptureMove(moves, row2, n, bDown))
    {
    n++;
    row2++;
    }
}

/// <summary>
/// Pawns of the bDown side move toward lower y, and the others toward higher y.
/// </summary>
void findPawnMove(bool bDown, int ix, int iy, bool bFirstMove, ArrayList moves)
{
// direction
int nDir = bDown ? -1 : 1; 

// forward
if ((bDown && iy > 0) || (!bDown && iy < MAXROW))
    {
        // A single step needs an empty square; a diagonal step needs an enemy, as found by
        // isThereEnemy.
        if (isEmpty(ix, iy+nDir))
            addMove(moves, ix, iy + nDir);
        if (ix > 0 && isThereEnemy(bDown, ix-1, iy+nDir))
            addMove(moves, ix-1, iy+nDir);
        if (ix < MAXCOL && isThereEnemy(bDown, ix+1, iy+nDir))
            addMove(moves, ix+1, iy+nDir);
    }

// move two square
if (bFirstMove && isEmpty(ix, iy+nDir) && isEmpty(ix, iy+nDir*2))
    addMove(moves, ix, iy+nDir*2);

// En passant capture
if ((bDown && iy == 3) || (!bDown && iy == 4))
    {
            
            // En passant is offered only from y 3 for the bDown side and from y 4 for the other
            // side. The target is the empty diagonal square, and _updateMove then removes the pawn
            // beside it. A pawn at (4,4) with a qualifying enemy pawn at (5,4) gets (5,5).
            if (ix > 0 && isThereEnpassant(bDown, ix-1, iy))
                addMove(moves, ix-1, iy+nDir);
            if (ix < MAXCOL && isThereEnpassant(bDown, ix+1, iy))
                addMove(moves, ix+1, iy+nDir);
    }
}
}
