tIgE
Phl p
Phl p 1
Phl p 5
Phl p 7
Phl p 12
Cyn d
Bet v 1
Bet v 2
Aln g 1
Ole e 1
Cry j 1
Amb a 1
Art v 1
Par j 2
Sal k 1
Der p 1
Der p 2
Der p 10
Lep d 2
Fel d 1
Fel d 4
Can f 1
Can f 5
Equ c 1
Alt a 1
